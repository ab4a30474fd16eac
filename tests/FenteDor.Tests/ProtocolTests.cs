using FenteDor;
using Xunit;

namespace FenteDor.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void EveryDescriptorBindsToItsClasses()
        {
            foreach (var file in new[] { FenteDorReflection.Descriptor, Rh.RhbaseReflection.Descriptor, Rh.RhReflection.Descriptor, Logon.LogonReflection.Descriptor, Pw.PwReflection.Descriptor })
                foreach (var type in file.MessageTypes)
                {
                    Assert.NotNull(type.ClrType);
                    foreach (var field in type.Fields.InFieldNumberOrder()) Assert.NotNull(field.Accessor);
                }
        }
    }
}
