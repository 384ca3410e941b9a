/*
 * Checks two view model rules: setting GlobalOpacity clamps it, and the key picker's list holds no
 * repeated virtual key code.
 */
using System.Linq;
using Xunit;

namespace DimXS.Tests
{
    public class DimXSViewModelTests
    {
        /// <summary>
        /// Expects values above 0.95 to drop to 0.95, negatives to rise to 0, and in-range values
        /// to pass unchanged.
        /// </summary>
        [Theory]
        [InlineData(1.2, 0.95)]
        [InlineData(-0.1, 0)]
        [InlineData(0.3, 0.3)]
        public void GlobalOpacityIsClampedToTheDimmerRange(double value, double expected)
        {
            var viewModel = new DimXSViewModel { GlobalOpacity = value };

            Assert.Equal(expected, viewModel.GlobalOpacity);
        }

        [Fact]
        public void TheKeyPickerListsEachVirtualKeyOnce()
        {
            var keys = new DimXSViewModel().Keys.Select(key => (int)key).ToList();

            Assert.Equal(keys.Count, keys.Distinct().Count());
            Assert.All(keys, key => Assert.InRange(key, 0x01, 0xFE));
        }
    }
}
