using BriraVo.Dialog;
using BriraVo.MenuSystem;
using BriraVo.Util;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class DialogTests
    {
        [Fact]
        public void SelectPressesCompleteAConversation()
        {
            GameHost.Run(main =>
            {
                bool[] usage = { true, false, false, false };
                main.characters[0].inUse = true;
                main.characters[0].playerIndex = 0;
                GameInput input = new GameInput();
                input.currentGamePads = new GamePadState[Main.MAX_PLAYERS];
                input.previousGamePads = new GamePadState[Main.MAX_PLAYERS];
                input.currentGamePads[0] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(BaseMenu.MENU_SELECT), new GamePadDPad());

                Conversation conversation = new Conversation(7, true, new bool[] { true, false, false, false }, false);
                conversation.activate(usage);
                for (int i = 0; i < 20 && !conversation.completed; i++)
                {
                    conversation.update(0.016f, usage, main.characters, input);
                }
                main.characters[0].inUse = false;
                main.characters[0].playerIndex = -1;

                Assert.True(conversation.completed);
                Assert.False(conversation.isActive());
            });
        }
    }
}
