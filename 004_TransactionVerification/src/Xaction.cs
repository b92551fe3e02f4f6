/*
 * Holds the fields of payment gateway transaction records in a three-level hierarchy: a base
 * response record, a sale record that adds authorization details, and a Portico record that adds a
 * status. Each ToString override calls its base first and then appends its own fields, so one line
 * of text lists every level's values. A small credentials class pairs a merchant ID with a
 * terminal ID.
 */
using System.Xml.Serialization;

namespace TransactionVerification
{
    public class PorticoXaction : SIPSaleXaction
    {
        public string TxnStatus;
        public override string ToString()
        {
            // TxnStatus is appended after all sale fields, so it comes last in the output.
            return base.ToString() + string.Format(", TxnStatus:{0}", TxnStatus);
        }
    }

    public class SIPSaleXaction : SIPXaction
    {
        public string AuthorizedAmount;
        public string CardType;
        public string CardGroup;
        public string ReferenceNumber;
        public string AuthCode;
        public string ResultText;
        
        public SIPSaleXaction()
            : base()
        {
        }

        /// <summary>
        /// Copies the six base fields from an existing record; the sale fields stay null and print
        /// as empty values, and a null argument throws.
        /// </summary>
        public SIPSaleXaction(SIPXaction ax)
        {
            RequestId = ax.RequestId;
            ResponseId = ax.ResponseId;
            Response = ax.Response;
            ResponseCode = ax.ResponseCode;
            GatewayRspCode = ax.GatewayRspCode;
            GatewayRspMsg = ax.GatewayRspMsg;
        }

        public override string ToString()
        {
            return base.ToString() + string.Format(", AuthCode:{0}, ", AuthCode) + string.Format("CardType:{0}, ", CardType) +
                string.Format("ResultText:{0}, ", ResultText) + string.Format("CardGroup:{0}, ", CardGroup) +
                string.Format("ReferenceNumber:{0}, ", ReferenceNumber) + string.Format("AuthorizedAmount:{0}", AuthorizedAmount);
        }
    }

    public class SIPXaction
    {
        public string RequestId;
        public string ResponseId;
        public string Response;
        public string ResponseCode;
        public string GatewayRspCode;
        public string GatewayRspMsg;

        /// <summary>
        /// Protected, so a bare SIPXaction exists only through a derived class's constructor.
        /// </summary>
        protected SIPXaction() {}
        public override string ToString()
        {
            // The last field has no trailing comma, which is why each derived override starts its
            // own text with ", ".
            return string.Format("RequestId:{0}, ", RequestId) + string.Format("ResponseId:{0}, ", ResponseId) +
                    string.Format("Response:{0}, ", Response) + string.Format("ResponseCode:{0}, ", ResponseCode) +
                    string.Format("GatewayRspCode:{0}, ", GatewayRspCode) + string.Format("GatewayRspMsg:{0}", GatewayRspMsg);
        }
    }

    class MerchantCreds
    {
        public string merchantID;
        public string terminalID;
        
        /// <summary>
        /// Stores both IDs as given, without any checks.
        /// </summary>
        public MerchantCreds(string merchID, string termID)
        {
            merchantID = merchID;
            terminalID = termID;
        }
    }
}
