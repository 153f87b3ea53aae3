/*
 * Runs several of the library's helpers once each and prints what they return to the console. It
 * formats a full name, joins an address line by line, and shows an NHS number that passes its
 * check next to one that fails. It then validates two XML documents against a one-element schema
 * and builds a thumbnail from an image drawn in memory. The steps do not depend on each other,
 * except that the thumbnail step uses the PNG bytes produced just before it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Encore.Utilities;
using Encore.Utilities.DataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.Utilities.Example
{
    internal static class Program
    {
        /// <summary>
        /// The schema accepts one order element holding a single qty that must be an xs:int, so a
        /// qty of "3" passes and "three" fails.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">" +
            "<xs:element name=\"order\"><xs:complexType><xs:sequence>" +
            "<xs:element name=\"qty\" type=\"xs:int\"/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        private static void Main()
        {
            Console.WriteLine("Name:    " + Utility.FormatFullName(new PersonNameDC { FirstName = "John", MiddleName = "Quincy", LastName = "Smith" }));

            AddressDC address = new AddressDC { Address1 = "10 Downing Street", City = "London", PostalCode = "SW1A 2AA", Country = "GB" };
            Console.WriteLine("Address: " + string.Join(" / ", Utility.FormatAddress(address)));

            Console.WriteLine("NHS:     " + Utility.FormatNHSNumber("9434765919", true));
            // The same digits as above with only the last one changed, so the check digit fails;
            // passing true keeps the number in the output marked invalid instead of returning an
            // empty string.
            Console.WriteLine("NHS:     " + Utility.FormatNHSNumber("9434765918", true));

            foreach (string xml in new[] { "<order><qty>3</qty></order>", "<order><qty>three</qty></order>" })
            {
                ValidationResults results = XmlSchemaValidator.ValidateXml(xml, Schema);
                Console.WriteLine("XML:     " + xml + (results.IsValid ? " is valid" : " is invalid"));
                // There is one result per failure, so for the valid document this loop runs zero
                // times.
                foreach (ValidationResult result in results)
                {
                    Console.WriteLine("         " + result.Message);
                }
            }

            byte[] photo;
            using (Bitmap bitmap = new Bitmap(200, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(Color.SteelBlue);
                bitmap.Save(stream, ImageFormat.Png);
                // The bytes are copied out inside the using blocks, before the stream is disposed.
                photo = stream.ToArray();
            }
            // The 200x100 source goes into a 64x64 box; the thumbnail keeps the asked size with
            // the scaled source centred in it.
            byte[] thumbnail = Utility.GetThumbnail(64, 64, photo);
            // The thumbnail bytes are decoded again only to report the real width and height of
            // the result.
            using (Image image = Image.FromStream(new MemoryStream(thumbnail)))
            {
                Console.WriteLine("Thumb:   {0}, {1}x{2}, {3} bytes", Utility.GetImageMimeType(thumbnail), image.Width, image.Height, thumbnail.Length);
            }
        }
    }
}
