/*
 * Loads each kind of test data through TherapyTestData (raw bytes, a hex-text memory image, an XML
 * document, a byte stream, a text reader and a bitmap) and prints a short summary of each. If an
 * argument is given, it is read as a file on disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Encore.UnitTests.TestData;

class Program
{
    static void Main(string[] args)
    {
        TherapyTestData testData = new TherapyTestData();

        Console.WriteLine("Test999.esp bytes: " + BitConverter.ToString(testData.GetBinaryTestData("Test999.esp")));

        byte[] image = testData.GetBinaryTestDataFromSCHex("Test999.hex");
        // The 20-byte slice would throw on a shorter image; the tests show this image is always
        // 0x8000 bytes.
        Console.WriteLine("Test999.hex image: " + image.Length + " bytes, first 20: " + BitConverter.ToString(image, 0, 20));

        XmlDocument xml = testData.GetXmlDocument("Test999.xml");
        Console.WriteLine("Test999.xml root: <" + xml.DocumentElement.Name + "> name=" + xml.DocumentElement.GetAttribute("name"));

        // Both the stream and the reader are disposed by their using blocks, so the file handles
        // close before the next load.
        using (Stream stream = testData.GetTestDataStream("Test999.esp"))
        {
            Console.WriteLine("Test999.esp stream length: " + stream.Length);
        }
        using (StreamReader reader = testData.GetTestDataStreamReader("Test999.xml"))
        {
            Console.WriteLine("Test999.xml first line: " + reader.ReadLine());
        }

        using (Bitmap bitmap = testData.GetBitmapFile("test999.bmp"))
        {
            Console.WriteLine("test999.bmp: " + bitmap.Width + "x" + bitmap.Height + ", pixel (0,0) = " + bitmap.GetPixel(0, 0));
        }

        if (args.Length > 0)
        {
            // The true flag makes it read a path from disk, as the tests do with a temporary file.
            Console.WriteLine(args[0] + " bytes: " + BitConverter.ToString(testData.GetBinaryTestData(args[0], true)));
        }
    }
}
