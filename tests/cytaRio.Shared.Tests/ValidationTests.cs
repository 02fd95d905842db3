/*
 * Checks that merging one Validation into another carries over its Valid flag and prefixes its
 * messages with the given name.
 */
using cytaRio.Shared;
using Xunit;

namespace cytaRio.Shared.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void AddValidationTakesTheOthersValidFlag()
        {
            var v = new Validation();
            v.AddValidation(new Validation(), "Orbit");
            Assert.True(v.Valid);
            Assert.Equal("", v.GetAllMessages());

            var invalid = new Validation();
            invalid.AddValidationMessage("no input");
            // The merged message is expected as a leading space, the name, a colon and then the
            // message.
            v.AddValidation(invalid, "Orbit");
            Assert.False(v.Valid);
            Assert.Equal(" Orbit: no input", v.GetAllMessages());
        }
    }
}
