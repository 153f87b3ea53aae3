namespace Encore.Utilities.DataContainers
{
    /// <summary>
    /// A postal address. Utility.FormatAddress fills the %PROPERTYNAME% tokens of the country's
    /// format from these properties.
    /// </summary>
    public class AddressDC
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }
}
