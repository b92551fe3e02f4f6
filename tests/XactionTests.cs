/*
 * Checks that the transaction records print as one comma-separated line of name:value pairs, and
 * that building a SIPSaleXaction from a PorticoXaction copies only the base fields.
 */
using TransactionVerification;
using Xunit;

namespace Tests
{
    public class XactionTests
    {
        [Fact]
        public void RecordsPrintAsOneLineAndTheSaleCopyTakesTheSixBaseFields()
        {
            PorticoXaction portico = new PorticoXaction
            {
                RequestId = "1", ResponseId = "2", Response = "Approved", ResponseCode = "00",
                GatewayRspCode = "0", GatewayRspMsg = "Success", AuthCode = "AC", CardType = "Visa",
                ResultText = "OK", CardGroup = "Credit", ReferenceNumber = "R9", AuthorizedAmount = "1.50",
                TxnStatus = "A"
            };
            string baseText = "RequestId:1, ResponseId:2, Response:Approved, ResponseCode:00, GatewayRspCode:0, GatewayRspMsg:Success";
            Assert.Equal(baseText + ", AuthCode:AC, CardType:Visa, ResultText:OK, CardGroup:Credit, ReferenceNumber:R9, AuthorizedAmount:1.50, TxnStatus:A",
                portico.ToString());

            SIPSaleXaction sale = new SIPSaleXaction(portico);
            // The copy keeps the six base fields; the other fields stay null, print as empty
            // values, and TxnStatus does not appear in the sale's output at all.
            Assert.Equal(baseText + ", AuthCode:, CardType:, ResultText:, CardGroup:, ReferenceNumber:, AuthorizedAmount:", sale.ToString());
            Assert.Null(sale.AuthCode);
            Assert.Null(sale.AuthorizedAmount);
        }
    }
}
