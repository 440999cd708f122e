/*
 * Runs the label service and account information clients over HTTP against a StandInServer on a
 * free loopback port. xUnit creates a new instance of the class for each test, so every test gets
 * its own server, started in the constructor and closed in Dispose. A pass phrase changed in one
 * test therefore lives only in that test's server, which has no state folder and so writes no
 * file. SignIn is the shared entry point: it signs account 1234567 in with the given pass phrase
 * and returns the client after its status call.
 */
using System;
using StandIn;
using Xunit;

namespace TorsaVel.Tests
{
    // The label service and account information clients against the stand-in server
    // (stubs/server, sample accounts in data/accounts.txt).
    public class AccountServicesTests : IDisposable
    {
        private readonly StandInServer server = new StandInServer();

        /// <summary>
        /// Start must come before any call to ServiceUrls, because the URLs are built from Port,
        /// which is still 0 until Start(0) has picked a free port.
        /// </summary>
        public AccountServicesTests() { server.Start(0); }

        public void Dispose() { server.Stop(); }

        private QuatalixLabelServer SignIn(string passPhrase)
        {
            QuatalixLabelServer labelServer = new QuatalixLabelServer(server.ServiceUrls().LabelServerUrl);
            labelServer.AccountNumber = "1234567";
            labelServer.PassPhrase = passPhrase;
            labelServer.GetAccountStatus();
            return labelServer;
        }

        [Fact]
        public void PassPhraseDecidesTheAccountStatus()
        {
            QuatalixLabelServer good = SignIn("sample pass phrase");
            Assert.Equal((int)QuatalixLabelServer.CGIReturnCodes.Success, good.AccountStatus.Status);
            // The balance is expected to be 0 because this test's server is new and no test has
            // called Credit on it.
            Assert.Equal(0m, good.AccountStatus.CertifiedIntermediary.PostageBalance);
            Assert.NotEqual("", good.AccountStatus.CertifiedIntermediary.ReferenceID.Trim());
            Assert.Equal((int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid, SignIn("wrong pass phrase").AccountStatus.Status);
        }

        [Fact]
        public void ChangedPassPhraseReplacesTheOldOne()
        {
            QuatalixLabelServer labelServer = SignIn("sample pass phrase");
            Assert.True(labelServer.ChangePassPhrase("sample pass phrase", "a new pass phrase"));
            Assert.Equal((int)QuatalixLabelServer.CGIReturnCodes.Success, SignIn("a new pass phrase").AccountStatus.Status);
            // The old pass phrase is refused right after the change, so the change replaced it
            // rather than adding a second one.
            Assert.Equal((int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid, SignIn("sample pass phrase").AccountStatus.Status);
        }

        [Fact]
        public void AccountInformationFillsWhatTheAccountCheckReads()
        {
            QuatalixAccountInformationService accountInfo = new QuatalixAccountInformationService(server.ServiceUrls().AccountInformationUrl);
            accountInfo.AccountNumber = "1234567";
            accountInfo.PassPhrase = "sample pass phrase";
            accountInfo.ActivityDate = new DateTime(2025, 8, 1);
            accountInfo.GetAccountInformation();

            AccountInformationService.AccountAndContractInformationResult info = accountInfo.AccountInformation;
            Assert.Equal(0, info.Status);
            Assert.Equal("10001", info.AdditionalAccountInfo.LicenseZip);
            Assert.Equal("10001", info.LicenseZip5);
            Assert.StartsWith("1V", info.AdditionalAccountInfo.SoftwareModel);
            Assert.Equal("Y", info.AdditionalAccountInfo.Flags.Substring(2, 1));
            Assert.Equal(new DateTime(2025, 8, 1), Convert.ToDateTime(info.ActivityDate));
            // Both ends of the contract's date range are inclusive, so a contract that starts or
            // ends on the activity date still matches.
            Assert.Contains(info.ContractDetailsList, c => c.FirstClass != null && c.FirstClass.RateFile.URL.Length > 0
                                                            && c.StartDate <= new DateTime(2025, 8, 1) && new DateTime(2025, 8, 1) <= c.EndDate);
        }
    }
}
