using Host;
using uFrame.Kernel;
using Xunit;

namespace Welravia.Tests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void KernelRegistersTheGameManagerAndGameServiceChangesItsStatus()
        {
            Assert.NotNull(GameManager);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
        }
    }
}
