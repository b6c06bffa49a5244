/*
 * Tests the string extensions that read a value from "Key<value/>" text and cut text from the left
 * or right.
 */
using System;
using Xunit;

namespace COMMUNITYconverters.Tests
{
    public class StringExtensionsTests
    {
        [Fact]
        public void KeyValueReadsTheTextThatGetPropertiesWrites()
        {
            string properties = "CanvasW<3840/>SelectedPlatform<Nintendo 64/>SelectedGame<Super Mario 64/>Logo_X<100";

            Assert.Equal("Nintendo 64", properties.KeyValue("SelectedPlatform"));
            Assert.Equal("", properties.KeyValue("ThemeName"));
            // "Logo_X" has no closing "/>", so no value is read.
            Assert.Equal("", properties.KeyValue("Logo_X"));
        }

        [Fact]
        public void LeftAndRightCutTheText()
        {
            // A negative length counts back from the end: six letters less three leaves "Arc".
            Assert.Equal("Arc", "Arcade".Left(-3));
            Assert.Equal("Arcade", "Arcade".Left(7));
            Assert.Equal("ade", "Arcade".Right(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => "Arcade".Right(7));
        }
    }
}
