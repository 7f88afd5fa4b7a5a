/*
 * Checks shared helpers against fixed inputs: French words for the integer part of an amount,
 * reading a date and version from a script name, ordering dotted version strings, and sending a
 * mail with a carbon copy. The mail test starts an in-process SMTP server on a random port and
 * reads back what it received, so no outside mail server is needed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Mailing;
using MiteNia.Common.Util;
using netDumbster.smtp;
using Xunit;

namespace MiteNia.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// The 1250.75 case shows the fractional part is dropped, and every expected string ends
        /// with a space.
        /// </summary>
        [Theory]
        [InlineData(0, "zero ")]
        [InlineData(71, "soixante onze ")]
        [InlineData(200, "deux cents ")]
        [InlineData(1250.75, "mille deux cent cinquante ")]
        [InlineData(2000000, "deux millions ")]
        public void ToLettres_writes_the_integer_part_in_french(double amount, string words)
        {
            Assert.Equal(words, amount.ToLettres());
        }

        [Fact]
        public void GetDbVersion_reads_date_and_version_from_the_script_name()
        {
            DbVersion version = Utility.GetDbVersion("MITENIA.2020_01_15.1_2_3.sql");

            Assert.Equal(new Version(1, 2, 3), version.Version);
            Assert.Equal(new DateTime(2020, 1, 15), version.Date);
            Assert.Equal("MITENIA.2020_01_15.1_2_3.sql", version.Path);
        }

        [Fact]
        public void GetDbVersion_refuses_a_malformed_name()
        {
            // A name without the dot-separated date and version parts gives null, but a
            // well-shaped name whose version part cannot be parsed throws ArgumentException.
            Assert.Null(Utility.GetDbVersion("MITENIA_1_2_3.sql"));
            Assert.Throws<ArgumentException>(() => Utility.GetDbVersion("MITENIA.2020_01_15.x.sql"));
        }

        [Fact]
        public void CompareVersions_gives_the_order_of_the_first_against_the_second()
        {
            // Parts compare as numbers, so 10 ranks above 9, and the shorter "1.0" counts as
            // earlier than "1.0.1".
            Assert.Equal(VersionEnum.Later, Utility.CompareVersions("1.2.10", "1.2.9"));
            Assert.Equal(VersionEnum.Same, Utility.CompareVersions("1.2.3", "1.2.3"));
            Assert.Equal(VersionEnum.Earlier, Utility.CompareVersions("1.0", "1.0.1"));
        }

        [Fact]
        public async Task A_mail_is_sent_to_its_copies_as_well_as_to_its_recipient()
        {
            using var server = Configuration.Configure().WithRandomPort().Build();
            var sent = await MailHelper.SendMailTo(new MiteNiaMail
            {
                To = new SMEmail { Adresse = "karim@example.com" },
                CC = new() { new SMEmail { Adresse = "rh@example.com", Name = "RH" } },
                Subject = "Votre bulletin de paie", Body = "Bonjour",
                SmtpInfos = new SmtpInfos { Host = "localhost", Port = server.Configuration.Port, EnableSsl = false, DefaultFrom = "paie@example.com", Credentials = new SMCredential { Email = "paie@example.com", Password = "secret" } }
            });
            Assert.True(sent);
            var received = server.ReceivedEmail.Single();
            // Exactly one To address and one Cc address must arrive.
            Assert.Equal(("karim@example.com", "rh@example.com"), (received.ToAddresses.Single().Address, received.CcAddresses.Single().Address));
        }
    }
}
