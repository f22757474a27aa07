using System.Linq;
using System.Reflection;
using Xunit;

namespace Welravia.Tests
{
    public class SaveKeyTests
    {
        [Fact]
        public void SavedSettingKeysAreDistinct()
        {
            var keys = typeof(ObscuredPrefKey).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => (string)f.GetValue(null)).ToList();
            Assert.NotEmpty(keys);
            Assert.Equal(keys.Count, keys.Distinct().Count());
        }
    }
}
