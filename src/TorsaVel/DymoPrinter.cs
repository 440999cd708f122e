namespace TorsaVel
{
    /// <summary>
    /// A label printer offered in the printer lists; bound as a combo item with DisplayMember
    /// PrinterName and ValueMember DriverName.
    /// </summary>
    public class DymoPrinter
    {
        public string PrinterName { get; private set; }
        public string DriverName { get; private set; }

        public DymoPrinter(string printerName, string driverName)
        {
            PrinterName = printerName;
            DriverName = driverName;
        }
    }
}
