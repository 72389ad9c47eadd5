using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xunit;

namespace Talvenia.Tests
{
    // Talvenia's extensions: ToCsv, ToXDocument and SplitIntoChunks.
    public class TalveniaExtensionsTests
    {
        public class Member
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public object ExtensionData { get; set; }
        }

        public class Group
        {
            public int Size { get; set; }
        }

        [Fact]
        public void ToCsvWritesASectionPerTypeWithValuesKeptAsText()
        {
            var rows = new List<object> { new Member { Code = "007", Name = "Smith, J" }, new Group { Size = 3 }, new Member { Code = "008" } };
            string n = Environment.NewLine;

            // Rows are grouped by type in order of first appearance, each group under its own
            // header of uppercased property names. ExtensionData gets no column. Values are
            // written as ="..." so spreadsheets keep leading zeros, and a comma inside a value
            // becomes a space.
            Assert.Equal("CODE,NAME," + n + "=\"007\",=\"Smith  J\"," + n + "=\"008\",=\"\"," + n + "SIZE," + n + "=\"3\"," + n,
                rows.ToCsv());
        }

        [Fact]
        public void ToXDocumentReadsAnXmlDocumentAndLooseText()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<?xml version=\"1.0\"?><school code=\"A1\"><member/></school>");
            var fromDocument = xml.ToXDocument();
            Assert.Equal("A1", fromDocument.Root.Attribute("code").Value);
            Assert.Single(fromDocument.Root.Elements("member"));

            // Characters XML does not allow are loaded, not refused.
            Assert.Equal("a\u0001b", "<r><v>a&#x1;b</v></r>".ToXDocument().Root.Element("v").Value);
        }

        [Fact]
        public void SplitIntoChunksTakesTheListInChunksOfTheSize()
        {
            var list = Enumerable.Range(1, 7).ToList();
            var chunks = list.SplitIntoChunks(3);

            // Seven items in chunks of 3 give 3, 3 and 1. The last chunk holds the remainder.
            Assert.Equal(new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7 } }, chunks.Select(c => c.ToArray()).ToArray());
            // A chunk size of zero is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new List<int> { 1 }.SplitIntoChunks(0));
        }
    }
}
