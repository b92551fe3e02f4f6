using System;
using TransactionVerification;

namespace TransactionExample
{
    /// <summary>
    /// Builds a Portico transaction record, prints it, then prints the sale record made from it.
    /// </summary>
    class Program
    {
        static void Main()
        {
            PorticoXaction portico = new PorticoXaction
            {
                RequestId = "1001", ResponseId = "1001", Response = "Approved", ResponseCode = "00",
                GatewayRspCode = "0", GatewayRspMsg = "Success", AuthCode = "A1B2C3", CardType = "Visa",
                ResultText = "APPROVAL", CardGroup = "Credit", ReferenceNumber = "612345678901",
                AuthorizedAmount = "12.34", TxnStatus = "A"
            };
            Console.WriteLine(portico);
            Console.WriteLine(new SIPSaleXaction(portico));
        }
    }
}
