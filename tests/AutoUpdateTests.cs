/*
 * Checks three parts of the update client, each from input built inside the test with no files,
 * database or window. The first is the CRC-32 it computes over a downloaded file. The second is
 * how four-part version numbers are parsed and ordered. The third is how the list of updates is
 * read from its XML form and sorted.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using AutoUpdate;
using Xunit;

namespace USBSpect.Tests
{
    public class AutoUpdateTests
    {
        [Fact]
        public void Crc32OfCheckStringIsStandardValue()
        {
            Crc32 crc = new Crc32();
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            // The input goes in as two pieces, 4 bytes and then the other 5. Getting the same
            // value shows that splitting a file into blocks does not change its checksum.
            crc.TransformBlock(data, 0, 4, data, 0);
            crc.TransformFinalBlock(data, 4, data.Length - 4);
            Assert.Equal(0xCBF43926u, crc.CrcValue);
        }

        [Fact]
        public void VersionNumbersOrderPartByPart()
        {
            Assert.True(new VersionNumber(1, 2, 0, 0) <= new VersionNumber("1.10.0.0"));
            Assert.True(new VersionNumber(2, 0, 0, 0) >= new VersionNumber(1, 9, 9, 9));
            Assert.False(new VersionNumber(1, 0, 0, 1) <= new VersionNumber(1, 0, 0, 0));
            // The "+" suffix is dropped, and the missing fourth part comes out as 0.
            Assert.Equal("1.0.0.0", new VersionNumber("1.0.0+3f2a1c").ToString());
            Assert.True(new VersionNumber("2.1.0.5") == new VersionNumber(2, 1, 0, 5));
        }

        [Fact]
        public void UpdateDocumentReadsAndSortsByLicenceThenVersion()
        {
            string xml =
                "<Document><Applications><Application ApplicationName=\"USBSpect\"><Updates>" +
                "<Update CrcSize=\"10\" Crc32=\"3735928559\" ChangesText=\"Newer\" Forced=\"false\">" +
                "<UpdateVersion><Major>2</Major><Minor>1</Minor><Build>0</Build><Revision>5</Revision></UpdateVersion>" +
                "<LicenceVersion>1000</LicenceVersion><ReleaseDate>2020-01-02T00:00:00</ReleaseDate></Update>" +
                "<Update CrcSize=\"10\" Crc32=\"1\" ChangesText=\"Older\" Forced=\"true\">" +
                "<UpdateVersion><Major>2</Major><Minor>0</Minor><Build>9</Build><Revision>0</Revision></UpdateVersion>" +
                "<LicenceVersion>1000</LicenceVersion><ReleaseDate>2019-01-02T00:00:00</ReleaseDate></Update>" +
                "</Updates></Application></Applications></Document>";
            UpdateDocument doc = (UpdateDocument)new XmlSerializer(typeof(UpdateDocument)).Deserialize(new StringReader(xml));
            UpdateApplication app = doc.Applications[0];
            Assert.Equal("USBSpect", app.ApplicationName);
            app.Updates.Sort();
            Assert.Equal("Older", app.Updates[0].ChangesText);
            Assert.True(app.Updates[0].ForcedUpdate);
            Assert.Equal(3735928559u, app.Updates[1].Crc32);
            // The file name is the version with its parts joined by underscores.
            Assert.Equal("2_1_0_5.zip", app.Updates[1].FileName);
        }
    }
}
