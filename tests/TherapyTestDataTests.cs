/*
 * xUnit facts that check each TherapyTestData loader against known fixture contents. They cover
 * exact bytes, the fixed size and fill order of the hex image, rejection of a malformed hex file,
 * XML loading with its DTD reference left unresolved, a null stream for an unknown name, and
 * bitmap pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Xunit;

namespace Encore.UnitTests.TestData.Tests
{
    public class TherapyTestDataTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each fact, so no loader state carries between
        /// facts.
        /// </summary>
        private readonly TherapyTestData testData = new TherapyTestData();

        [Fact]
        public void GetBinaryTestData_ReadsEmbeddedAndExternalFiles()
        {
            byte[] expected = { 0x45, 0x53, 0x50, 0x01, 0x00, 0xFF, 0x7F, 0x10 };
            Assert.Equal(expected, testData.GetBinaryTestData("Test999.esp"));

            // The finally block deletes the temporary file even when the assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, testData.GetBinaryTestData(path, true));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GetBinaryTestDataFromSCHex_FillsImageInOrder()
        {
            byte[] image = testData.GetBinaryTestDataFromSCHex("Test999.hex");

            // The image size is 0x8000 whatever the file holds. Bytes the data does not reach stay
            // zero: 32768 - 32 = 32736 of them here.
            Assert.Equal(0x8000, image.Length);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x0A, 0x0B, 0x00, 0xFF, 0x7F, 0x80 }, new ArraySegment<byte>(image, 0, 8));
            // The second line ends in a space; its empty 17th token is ignored.
            Assert.Equal(0x10, image[16]);
            // 0x10 at index 16 starts the second line and 0x1F at 31 ends it, so each line fills
            // 16 bytes in sequence.
            Assert.Equal(0x1F, image[31]);
            Assert.All(new ArraySegment<byte>(image, 32, 0x8000 - 32), b => Assert.Equal(0, b));
        }

        [Fact]
        public void GetBinaryTestDataFromSCHex_ThrowsOnLineOfWrongShape()
        {
            // Assert.Throws needs exactly Exception; a subclass such as FormatException would fail
            // this fact.
            Assert.Throws<Exception>(() => testData.GetBinaryTestDataFromSCHex("Bad.hex"));
        }

        [Fact]
        public void GetXmlDocument_LoadsWithoutFetchingExternalDtd()
        {
            XmlDocument xml = testData.GetXmlDocument("Test999.xml");

            Assert.Equal("therapy", xml.DocumentElement.Name);
            Assert.Equal("Test999", xml.DocumentElement.GetAttribute("name"));
            // The DOCTYPE's system id is still recorded even though the load succeeds without
            // reading that file.
            Assert.Equal("missing-therapy.dtd", xml.DocumentType.SystemId);
        }

        [Fact]
        public void GetTestDataStream_AndStreamReader_ReadEmbeddedFile()
        {
            using (Stream stream = testData.GetTestDataStream("Test999.esp"))
            {
                Assert.Equal(8, stream.Length);
                Assert.Equal(0x45, stream.ReadByte());
            }
            // An unknown name yields null rather than an exception.
            Assert.Null(testData.GetTestDataStream("NoSuchFile.esp"));

            using (StreamReader reader = testData.GetTestDataStreamReader("Test999.xml"))
            {
                Assert.Equal("<?xml version=\"1.0\"?>", reader.ReadLine());
            }
        }

        [Fact]
        public void GetBitmapFile_LoadsImage()
        {
            using (Bitmap bitmap = testData.GetBitmapFile("test999.bmp"))
            {
                Assert.Equal(new Size(2, 2), bitmap.Size);
                // The pixels are compared by ToArgb because Color equality also compares whether a
                // colour is named, and GetPixel returns unnamed colours.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                // GetPixel takes (x, y), so this is the first pixel of the second row.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(0, 1).ToArgb());
            }
        }
    }
}
