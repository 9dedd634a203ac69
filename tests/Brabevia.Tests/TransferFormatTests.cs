/*
 * Checks that TransactionUtil.Load reads an InputInterface format, given either as XML text or as
 * a file path, into the fields of TransactionTransferFormat. Each Input element's attributes fill
 * the fields prefixed with its ItemName, for example Start on Id gives Id_Start.
 */
using System;
using System.IO;
using Xunit;

namespace Brabevia.Tests
{
    public class TransferFormatTests
    {
        private const string Format = "<InputInterface>" +
            "<Input ItemName=\"Info\" Company=\"Brabevia\" DesignBy=\"PDKS\" Culture=\"tr-TR\"/>" +
            "<Input ItemName=\"Year\" Start=\"0\" Lengt=\"2\" AddPrefix20=\"{0}\"/>" +
            "<Input ItemName=\"Id\" Start=\"11\" Lengt=\"10\"/>" +
            "<Input ItemName=\"Direction\" Start=\"22\" Lengt=\"1\" In=\"G\" Out=\"C\"/>" +
            "</InputInterface>";

        [Fact]
        public void LoadReadsTheFormatFromTextOrFile()
        {
            // AddPrefix20 "True" reads as true.
            TransactionTransferFormat tf = TransactionUtil.Load(Format.Replace("{0}", "True"));
            Assert.Equal("Brabevia", tf.Company);
            Assert.Equal(2, tf.Year_Lengt);
            Assert.True(tf.Year_AddPrefix20);
            Assert.Equal(11, tf.Id_Start);
            Assert.Equal("C", tf.Direction_Out);

            string file = Path.Combine(PdksFixture.Dir, "format.xml");
            // Written in lower case, "true" reads as false, as the assert below shows.
            File.WriteAllText(file, Format.Replace("{0}", "true"));
            tf = TransactionUtil.Load(file);
            Assert.Equal("tr-TR", tf.Culture);
            Assert.False(tf.Year_AddPrefix20);
        }
    }
}
