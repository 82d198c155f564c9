/*
 * Runs the MuseFromFile program on a file of byte values and checks the packet type names it
 * prints, one per line, in the order the packets appear.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace MuseTests
{
    public class MuseFromFileTests
    {
        /// <summary>
        /// Writes one decimal value per line, with a null as an empty line, and invokes the
        /// assembly's entry point on a task with the file path as its only argument, capturing
        /// console output. The finally block restores Console.Out and deletes the file even after a
        /// timeout. Blank output lines are dropped.
        /// </summary>
        private static string[] Run(params int?[] bytes)
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, bytes.Select(b => b.HasValue ? b.ToString() : ""));
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                var main = Assembly.Load("MuseFromFile").EntryPoint;
                var run = Task.Run(() => main.Invoke(null, new object[] { new[] { path } }));
                Assert.True(run.Wait(5000), "MuseFromFile did not end");
            }
            finally
            {
                Console.SetOut(console);
                File.Delete(path);
            }

            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void PrintsEachPacketOfTheRecordingInOrder()
        {
            // The leading 0x05 and the final 0xC0 packet add no line.
            var lines = Run(0x05, 0xFF, 0xFF, 0xAA, 0x55, null, 0xE0, 0x00, 0x02, 0x00, 0x00, 0x00,
                            0xA0, 1, 2, 3, 4, null, 0xB0, 0x22, 0x2E, 0x0F, 0x3C, 0x0F, 0x28, 0x00, 0x1F, 0xC0, 0x00);

            Assert.Equal(new[] { "Synchronisation", "UncompressedEeg", "Accelerometer", "Battery" }, lines);
        }

        [Fact]
        public void EndsWhenTheLastByteIsAHeader()
        {
            // 224 and 160 are 0xE0 and 0xA0: a header with no bytes after it ends the run, and
            // only the first packet is printed.
            Assert.Equal(new[] { "UncompressedEeg" }, Run(224, 0, 0, 0, 0, 160));
        }
    }
}
