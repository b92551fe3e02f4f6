/*
 * Opens the form that the first argument names. The tip, gift, adjust and refund forms open as
 * modal dialogs and print their text boxes only after OK. The config form runs with a new SytaVio,
 * whose constructor reads the automation config file. Any other argument prints usage and exits 1.
 */
using System;
using System.Windows.Forms;

namespace SytaVioExample
{
    /// <summary>
    /// Opens one of the SytaVio forms: tip, gift, adjust, refund or config. After OK, a dialog's
    /// entered values are printed.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment main thread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // With no arguments the empty string matches no form, so usage is printed.
            string form = args.Length > 0 ? args[0] : "";
            if (form == "tip")
            {
                // The optional second argument goes to the constructor; an empty string when it is
                // absent.
                SytaVio.TipAdjustForm tip = new SytaVio.TipAdjustForm(args.Length > 1 ? args[1] : "");
                if (tip.ShowDialog() == DialogResult.OK)
                    Console.WriteLine("Transaction ID: {0}, Tip: {1}", tip.tbTransactionID.Text, tip.tbTipAmount.Text);
            }
            else if (form == "gift")
            {
                SytaVio.GiftAddValueForm gift = new SytaVio.GiftAddValueForm();
                if (gift.ShowDialog() == DialogResult.OK)
                    Console.WriteLine("Amount to add: {0}", gift.tbEnterPrice.Text);
            }
            else if (form == "adjust")
            {
                SytaVio.TransactAdjustForm adjust = new SytaVio.TransactAdjustForm();
                if (adjust.ShowDialog() == DialogResult.OK)
                    Console.WriteLine("Transaction ID: {0}, Total: {1}, Tip: {2}", adjust.tbTransactionID.Text, adjust.tbTotalAmount.Text, adjust.tbTipAmount.Text);
            }
            else if (form == "refund")
            {
                SytaVio.RefundForm refund = new SytaVio.RefundForm();
                if (refund.ShowDialog() == DialogResult.OK)
                    Console.WriteLine("Original transaction ID: {0}", refund.tbReferenceNumber.Text);
            }
            else if (form == "config")
            {
                // Runs as the main window, so nothing is printed after it closes.
                Application.Run(new SytaVio.ConfigPanelForm(new SytaVio.SytaVio()));
            }
            else
            {
                Console.Error.WriteLine("usage: SytaVioExample.exe tip [CAPTION] | gift | adjust | refund | config");
                return 1;
            }
            // Cancelling a dialog still exits 0.
            return 0;
        }
    }
}
