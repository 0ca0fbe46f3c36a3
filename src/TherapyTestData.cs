using System;
using System.Xml;
using System.IO;
using System.Drawing;


namespace Encore.UnitTests.TestData
{
    /// <summary>
    /// Helper class to simplify access to the test data files.
    /// 
    /// Simply location the files under the TestData folder and set
    /// the Build Action property to Embedded Resource.
    /// 
    /// You can then access them like this:
    /// TherapyTestData testData = new TherapyTestData();
    /// byte[] test999Data = testData.GetBinaryTestData("Test999.esp");
    /// XmlDocument test999Xml = testData.GetXmlDocument("Test999.xml");
    /// Bitmap test999Bitmap = testData.GetBitmapFile("test999.bmp");
    /// 
    /// Note that this class name is purposely different from the namespace name,
    /// to prevent the compiler from possibly referring to a Type instead of a Namespace
    /// when doing partial namespace matching.
    /// </summary>
    public class TherapyTestData
    {

        #region Binary file handlers

        public byte[] GetBinaryTestData(string fileName)
        {
            return GetBinaryTestData(fileName, false);
        }

        public byte[] GetBinaryTestData(string fileName, bool isExternalFile)
        {
            BinaryReader binaryReader = null;

            try
            {
                if (isExternalFile)
                {
                    FileStream s = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    binaryReader = new BinaryReader(s);
                }
                else
                {
                    // Embedded resources are named by default namespace plus folder path plus file
                    // name, so the file must sit under the TestData folder with Build Action set
                    // to Embedded Resource.
                    string strFileResource = "Encore.UnitTests.TestData.TestData." + fileName;
                    binaryReader = new BinaryReader(this.GetType().Assembly.GetManifestResourceStream(strFileResource));
                }
                // ReadBytes takes an int count, so this reads the whole stream only for files
                // under 2 GB.
                return binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
            }
            finally
            {
                // Closing the reader also closes the underlying file or resource stream.
                if (binaryReader != null) binaryReader.Close();
            }
        }

        /// <summary>
        /// Convert the SystemC 32bit compatible Hex file to byte array
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public byte[] GetBinaryTestDataFromSCHex(string fileName)
        {
            string strFileResource = "Encore.UnitTests.TestData.TestData." + fileName;
            using (StreamReader Hexfile = new StreamReader(this.GetType().Assembly.GetManifestResourceStream(strFileResource)))
            {
                int iBufferIndex = 0;
                byte byteToConvert;

                // The buffer is fixed at 0x8000 bytes and is returned whole, unused bytes zero. At
                // 16 bytes per line, a file of more than 2048 lines overruns it and throws
                // IndexOutOfRangeException.
                byte[] bytes = new byte[0x8000];

                string strInput = null;

                while ((strInput = Hexfile.ReadLine()) != null)
                {
                    // Each line must have exactly one colon, with the byte tokens after it; any
                    // other shape throws a bare Exception and gives up on the whole file.
                    string[] strPart = strInput.Split(':');
                    if (strPart.Length != 2)
                        throw new System.Exception();

                    strPart = strPart[1].Split(' ');

                    // The tokens after the colon are split on single spaces, so a leading space
                    // yields an empty first token, which then fails in Substring.
                    if (strPart.Length != 16 && strPart.Length != 17)
                        throw new System.Exception();

                    // Only the first 16 tokens are used; a 17th token, such as one left by a
                    // trailing space, is ignored.
                    for (int i = 0; i < 16; i++)
                    {

                        string strByteToChow = strPart[i];


                        // A one-character token is taken as a single hex digit, so "A" gives 0x0A;
                        // two characters are combined high nibble first, so "3F" gives 0x3F.
                        byte firstDigit = byte.Parse(strByteToChow.Substring(0, 1), System.Globalization.NumberStyles.HexNumber);

                        if (strByteToChow.Length == 2)
                        {
                            byteToConvert = System.Convert.ToByte(firstDigit << 4);

                            byte secondDigit = byte.Parse(strByteToChow.Substring(1, 1), System.Globalization.NumberStyles.HexNumber);

                            byteToConvert = System.Convert.ToByte(byteToConvert | secondDigit);
                        }
                        else
                        {
                            byteToConvert = firstDigit;
                        }


                        bytes[iBufferIndex] = byteToConvert;
                        iBufferIndex++;
                    }
                }


                return bytes;
            }

        }

        #endregion

        #region XmlDocument file handlers

        public XmlDocument GetXmlDocument(string fileName)
        {
            string strFileName = "Encore.UnitTests.TestData.TestData." + fileName;
            XmlDocument xmlDocument = new XmlDocument();

            using (XmlTextReader reader = new XmlTextReader(this.GetType().Assembly.GetManifestResourceStream(strFileName)))
            {
                // A null resolver stops the reader from fetching external DTDs or entities while
                // loading.
                reader.XmlResolver = null;
                xmlDocument.Load(reader);
            }

            return xmlDocument;
        }
        #endregion

        #region resource stream file handlers
        public Stream GetTestDataStream(string fileName)
        {
            string strFileName = "Encore.UnitTests.TestData.TestData." + fileName;
            // The caller owns the returned stream and must dispose of it; a name that matches no
            // resource gives null.
            return this.GetType().Assembly.GetManifestResourceStream(strFileName);
        }
        #endregion

        #region stream reader file handlers
        public StreamReader GetTestDataStreamReader(string fileName)
        {
            string strFileName = "Encore.UnitTests.TestData.TestData." + fileName;
            return new StreamReader(this.GetType().Assembly.GetManifestResourceStream(strFileName));
        }
        #endregion

        #region Bitmap file handlers

        public Bitmap GetBitmapFile(string fileName)
        {
            string strFileName = "Encore.UnitTests.TestData.TestData." + fileName;
            using (Stream testStream = this.GetType().Assembly.GetManifestResourceStream(strFileName))
            {
                // A Bitmap may read its stream again after it is built, so it is built from an
                // in-memory copy that stays open, and the resource stream can then be closed.
                MemoryStream imageCopy = new MemoryStream();
                testStream.CopyTo(imageCopy);
                imageCopy.Position = 0;
                Bitmap img = new System.Drawing.Bitmap(imageCopy);
                testStream.Close();
                return img;
            }
        }
        #endregion
 
    }
}
