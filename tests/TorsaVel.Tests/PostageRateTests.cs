/*
 * Builds PostageRate values directly and checks their properties, and feeds parsed decimals to
 * Utilities.RoundThirdDecimalPlaceToZeroOrFive; the tests share no state and run in any order.
 */
using Xunit;

namespace TorsaVel.Tests
{
    // The rules stamp printing rests on: a price the user typed stays as typed, a rate copied to a
    // sheet stamp keeps what prices it, and the balance shows to the half cent.
    public class PostageRateTests
    {
        [Fact]
        public void UserDefinedRate_KeepsItsValue()
        {
            // 2.345 has a third decimal place, so the test only passes if the constructor stores
            // the typed amount without rounding it.
            PostageRate rate = new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 2.345m, true);
            Assert.Equal(2.345m, rate.Rate);
            Assert.True(rate.UserDefinedRate);
        }

        [Fact]
        public void CopiedRate_KeepsWhatPricesIt()
        {
            PostageRate rate = new PostageRate(MailService.PriorityMailInternational, Shape.Parcel, 20, "Priority Mail International", 31.5m, true, "FR");
            // Zone and DiscountLevel are set after construction, so the copy can only get them
            // from the instance it copies.
            rate.Zone = 6;
            rate.DiscountLevel = DiscountLevel.CommercialBase;

            PostageRate copy = new PostageRate(rate);

            Assert.Equal(MailService.PriorityMailInternational, copy.MailService);
            Assert.Equal(Shape.Parcel, copy.Shape);
            Assert.Equal(20, copy.WeightTenths);
            Assert.Equal(6, copy.Zone);
            Assert.Equal("FR", copy.Country);
            Assert.Equal(DiscountLevel.CommercialBase, copy.DiscountLevel);
            Assert.True(copy.UserDefinedRate);
            Assert.Equal(31.5m, copy.Rate);
        }

        [Theory]
        [InlineData("12.342", "12.34")]
        [InlineData("12.343", "12.345")]
        [InlineData("12.3475", "12.35")]
        public void Balance_IsRoundedToTheHalfCent(string balance, string shown)
        {
            // Invariant culture reads the decimal point the same in any locale. For example,
            // 12.342 gives 12.34, 12.343 gives 12.345, and 12.3475 gives 12.35.
            Assert.Equal(decimal.Parse(shown, System.Globalization.CultureInfo.InvariantCulture),
                Utilities.RoundThirdDecimalPlaceToZeroOrFive(decimal.Parse(balance, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
