/*
 * Tests the data and helper services directly, with a started Phone supplying the context they
 * read resources from. They cover the table readers and billing configuration, decryption
 * failures, when the rating dialog is due, the locale fallback, and the layout of exception
 * reports.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.App;
using Gecko.FenraVel.Data.Infrastructure;
using Gecko.FenraVel.Data.Services;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Xunit;

namespace GeckoFenraVel.Tests
{
    public class ServiceTests : DeviceTest
    {
        [Fact]
        public async Task ServicesReadTheTablesAndDecryptSafeBodies()
        {
            // Start is needed only for a context whose resources hold the tables.
            var context = Start().Top;

            // Only the two chapters come back here; the two app rows on the menu come from the app
            // service.
            Assert.Equal(new[] { "Kinematics", "Dynamics" }, new PocketChapterService(context).GetAll().Select(o => o.Title));
            Assert.Equal(new[] { "utm_campaign=physics", "utm_campaign=physics" }, new PocketAppService(context).GetAll().Select(o => o.Referrer));
            var elements = new PocketElementService(context).GetElementsBySource("tables_dynamics");
            Assert.Equal(new[] { "First law", "Second law" }, elements.Select(o => o.Title));
            // The body comes back as readable markup, showing stored bodies are decrypted on read.
            Assert.Equal("<p>Net force equals mass times acceleration: F = m a.</p>", elements[1].Body);
            var configuration = await new BillingConfigurationService(context).GetConfiguration();
            Assert.Equal("remove_ads", configuration.AdsProduct.ProductId);
            // Product order is kept: the first product is one-time, the second recurring.
            Assert.Equal(new[] { false, true }, configuration.Products.Select(o => o.IsRecurrent));
        }

        [Fact]
        public void MissingTablesAreEmptyAndBadBodiesFail()
        {
            var context = Start().Top;

            // A source with no table gives an empty list rather than an exception.
            Assert.Empty(new PocketElementService(context).GetElementsBySource("tables_missing"));
            // Decrypt fails in three distinct ways: invalid Base64 gives FormatException, empty
            // input gives ArgumentNullException, and a wrong password gives a
            // CryptographicException subtype.
            Assert.Throws<FormatException>(() => Decryptor.Decrypt("not Base64!", "CONTENT_PASSWORD_PLACEHOLDER"));
            Assert.Throws<ArgumentNullException>(() => Decryptor.Decrypt(string.Empty, "CONTENT_PASSWORD_PLACEHOLDER"));
            Assert.ThrowsAny<CryptographicException>(() => Decryptor.Decrypt("nAiCpsmi98fO9m/hF2Ey9B53lLkNukDJCMwgkrYag7V=", "another password"));
        }

        [Fact]
        public void RatingIsAskedWhenDueUntilAnswered()
        {
            var context = Start().Top;
            var sessions = SessionService.GetInstance(context);
            sessions.IncrementSessions();
            sessions.IncrementSessions();
            sessions.IncrementChapterViews();

            // Two sessions and one chapter view are not yet enough, so no dialog shows; one more
            // chapter view makes it due.
            RatingDialogService.GetInstance(context).ShowDialog();
            Assert.Null(AlertDialog.Showing);

            sessions.IncrementChapterViews();
            RatingDialogService.GetInstance(context).ShowDialog();
            Assert.Contains("[Rate]  [No, thanks]", Screen);

            // Answering Rate opens the store page, and ShowDialog shows nothing afterwards.
            Tap("Rate");
            Assert.Contains("market://details?id=com.gecko.fenravel.physics&referrer=utm_source%3Ddialog%26utm_campaign%3Drating", Android.Content.Context.ExternalIntents.Last().ToString());
            RatingDialogService.GetInstance(context).ShowDialog();
            Assert.Null(AlertDialog.Showing);
        }

        [Theory]
        [InlineData("pl", "== Fizyka ==", "Language - PL")]
        [InlineData("en", "== Physics ==", "Language - EN")]
        [InlineData("de", "== Physics ==", "Language - EN")]
        public void DeviceLocaleChoosesTheLanguageWhenNoneIsStored(string locale, string title, string label)
        {
            // An unsupported locale such as de falls back to English.
            Start(locale);

            Assert.StartsWith(title, Screen);
            Assert.Contains(Hits, o => o.Values.Contains(label));
        }

        [Fact]
        public void ExceptionReportHasTokenAndListing()
        {
            Exception exception = null;
            try
            {
                Fail();
            }
            catch (Exception caught)
            {
                exception = caught;
            }

            // Passing false marks the report unhandled; the token names the class, method and
            // exception type of the throw site.
            var message = ExceptionFormatterService.FormatMessage(exception, false);

            Assert.StartsWith("IsHandled: False" + Environment.NewLine + "Token: ServiceTests Fail InvalidOperationException" + Environment.NewLine, message);
            Assert.Contains("Message: outer", message);
            Assert.Contains("Inner Exception: System.FormatException", message);
            Assert.Contains("GeckoFenraVel.Tests.ServiceTests Fail ( System.Int32 depth )", message);
        }

        /// <summary>
        /// The parameter gives the stack listing a signature to print.
        /// </summary>
        private static void Fail(int depth = 0)
        {
            throw new InvalidOperationException("outer", new FormatException("inner"));
        }
    }
}
