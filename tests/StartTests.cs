/*
 * A plain launch shows the intro, switches to the shop by three seconds, then shows a zero balance
 * and the Start button.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void J1_TheIntroFadesToTheShop()
    {
        using (Launch game = new Launch())
        {
            Device.Wait(2.4f);
            Assert.Equal("intro", Application.loadedLevelName);
            Device.Wait(0.6f);
            Assert.Equal("shop", Application.loadedLevelName);
            Device.Wait(0.5f);
            Assert.Contains("MoneyLabel: $0", Device.Show());
            Assert.Contains("startBtn: START", Device.Show());
        }
    }
}
