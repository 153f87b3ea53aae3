namespace Encore.Utilities.DataContainers
{
    /// <summary>
    /// A person's name. Utility.FormatFullName fills the %PROPERTYNAME% tokens of its template
    /// from these properties.
    /// </summary>
    public class PersonNameDC
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
    }
}
