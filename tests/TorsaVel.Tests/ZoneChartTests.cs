/*
 * Tests of ZoneChart.GetZone over one fixed chart whose lines hold a zip range, a zone and
 * sometimes a fourth field; the flag selects lines carrying that field, falling back to plain
 * lines.
 */
using System.Collections.Generic;
using Xunit;
using ZoneData;

namespace TorsaVel.Tests
{
    public class ZoneChartTests
    {
        private static ZoneChart Chart()
        {
            ZoneChart chart = new ZoneChart();
            // The "bad" line keeps an unparseable entry in every test.
            chart.ZoneValues = new List<string> { "100 199 3", "100 199 7 1", "200 299 5", "bad" };
            return chart;
        }

        [Fact]
        public void GetZone_FindsTheZoneOfTheRangeThatHoldsTheZip()
        {
            Assert.Equal(3, Chart().GetZone("150", false));
            // 299 is a range's upper end, so ends count as inside.
            Assert.Equal(5, Chart().GetZone("299", false));
        }

        [Fact]
        public void GetZone_WithExceptionCode_TakesTheLineThatCarriesOne()
        {
            Assert.Equal(7, Chart().GetZone("150", true));
            // no exception line covers 250: the plain line's zone is the fallback
            Assert.Equal(5, Chart().GetZone("250", true));
        }

        [Fact]
        public void GetZone_ZipOutsideEveryRange_IsZone0()
        {
            Assert.Equal(0, Chart().GetZone("99999", false));
        }
    }
}
