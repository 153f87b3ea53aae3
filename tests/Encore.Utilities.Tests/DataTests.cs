/*
 * Checks Utility's data helpers. These turn id lists into an XML string of Item elements or a
 * one-column DataTable, find a direct child XML node, sort a list stably in place, and cover small
 * enumerable, byte-array, random-number and type-name helpers. Entry is a comparable item with a
 * sort key and a tag that records its input position, so sort stability can be seen in the output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Encore.Utilities;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class DataTests
    {
        [Fact]
        public void IdsBecomeXmlItems()
        {
            string xml;
            Utility.GetXMLString("Ids", new List<int> { 1, 2 }, out xml);
            // Each id becomes an Item element with a Value attribute, in list order, inside a root
            // element named by the first argument.
            Assert.Equal("<Ids><Item Value=\"1\" /><Item Value=\"2\" /></Ids>", xml);

            Guid id = new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff");
            Utility.GetXMLString("Guids", new List<Guid> { id }, out xml);
            Assert.Equal("<Guids><Item Value=\"6f9619ff-8b86-d011-b42d-00c04fc964ff\" /></Guids>", xml);
        }

        [Fact]
        public void IdsBecomeTableRows()
        {
            DataTable ints = Utility.GetTableFromIDS(new List<int> { 4, 5 }, "Ids", "Id");
            Assert.Equal("Ids", ints.TableName);
            // Int ids are stored in a long column, so the cells hold 4L and 5L; comparing them
            // with int 4 would fail.
            Assert.Equal(typeof(long), ints.Columns["Id"].DataType);
            Assert.Equal(new object[] { 4L, 5L }, ints.Rows.Cast<DataRow>().Select(r => r["Id"]));

            DataTable strings = Utility.GetTableFromStringsIDS(new List<string> { "a", "b" }, "Codes", "Code");
            Assert.Equal(new object[] { "a", "b" }, strings.Rows.Cast<DataRow>().Select(r => r["Code"]));

            Guid id = Guid.NewGuid();
            DataTable guids = Utility.GetTableFromGUIDS(new List<Guid> { id }, "Guids", "Guid");
            Assert.Equal(id, guids.Rows[0]["Guid"]);
        }

        [Fact]
        public void ChildNodeIsFoundAmongDirectChildrenOnly()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root><a><b>deep</b></a><b>first</b><b>second</b></root>");
            // The "deep" b is nested inside a, so the first direct child b, "first", is returned;
            // name matching is case-sensitive, so "B" finds nothing.
            Assert.Equal("first", Utility.GetChildNode(doc.DocumentElement, "b").InnerText);
            Assert.Null(Utility.GetChildNode(doc.DocumentElement, "B"));
        }

        /// <summary>
        /// Ordered by Key alone; CompareTo ignores Tag so that entries with equal keys compare
        /// equal, and their output order shows whether the sort kept input order.
        /// </summary>
        private class Entry : IComparable
        {
            public int Key;
            public string Tag;

            public int CompareTo(object other)
            {
                // The cast assumes the other object is an Entry; any other type throws
                // InvalidCastException.
                return Key.CompareTo(((Entry)other).Key);
            }
        }

        [Fact]
        public void StableSortKeepsTheOrderOfEqualKeys()
        {
            List<Entry> list = new List<Entry>
            {
                new Entry { Key = 2, Tag = "a" }, new Entry { Key = 1, Tag = "b" },
                new Entry { Key = 2, Tag = "c" }, new Entry { Key = 1, Tag = "d" },
            };
            list.StableSort();
            // The entries with key 1 come first in their input order (b, then d), followed by the
            // entries with key 2 in input order (a, then c), giving "bdac".
            Assert.Equal("bdac", string.Concat(list.Select(e => e.Tag)));
            Assert.Throws<ArgumentNullException>(() => Utility.StableSort<Entry>(null));
        }

        [Fact]
        public void SmallHelpers()
        {
            IEnumerable<int> items = new[] { 7, 8, 9 };
            Assert.Equal(8, Utility.ElementAt(items, 1));
            Assert.Equal(3, Utility.Count(items));
            Assert.True(Utility.CompareBytes(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(Utility.CompareBytes(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            Assert.False(Utility.CompareBytes(new byte[] { 1 }, new byte[] { 1, 2 }));
            // Two null arrays compare as unequal, while two empty arrays compare as equal.
            Assert.False(Utility.CompareBytes(null, null));
            Assert.True(Utility.CompareBytes(new byte[0], new byte[0]));
            Assert.InRange(Utility.GetRandomInt(), 0, int.MaxValue);
            // "float" resolves to decimal, not to float, and the C# keyword "long" resolves to
            // null, while a full framework name such as System.Int32 resolves.
            Assert.Equal(typeof(decimal), Utility.ResolveType("float"));
            Assert.Equal(typeof(int), Utility.ResolveType("System.Int32"));
            Assert.Null(Utility.ResolveType("long"));
        }
    }
}
