/*
 * Checks that ProxFilter.Convert returns its input unchanged while disabled and, once enabled,
 * keeps only BitCount bits starting at FirstBit.
 */
using RALLARIO.LocalReader.Base;
using Xunit;

namespace BaseTests
{
    public class ProxFilterTests
    {
        [Fact]
        public void ConvertKeepsTheConfiguredBitsOnlyWhenEnabled()
        {
            ProxFilter filter = new ProxFilter { FirstBit = 1, BitCount = 16 };
            // 26-bit Wiegand: parity, facility 0x12, card 0x3456, parity
            ulong wiegand = (0x12UL << 17) | (0x3456UL << 1) | 1;

            Assert.Equal(wiegand, filter.Convert(wiegand));
            filter.Enabled = true;
            // FirstBit 1 skips the low parity bit and BitCount 16 stops below the facility code,
            // leaving 0x3456.
            Assert.Equal(0x3456UL, filter.Convert(wiegand));
        }
    }
}
