using FenteDor.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenteDor.Tests
{
    public class FlowTests
    {
        // From the start the failed version check leads to the login menu; its start button
        // enters the hall, which opens a lobby of this player.
        [Fact]
        public void StartGoesThroughLoginToTheHall()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            GameObject login = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Login);
            Assert.True(login.activeSelf);

            login.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicHall);

            Assert.IsType<LogicHall>(LogicManager.Instance.getCurrent());
        }
    }
}
