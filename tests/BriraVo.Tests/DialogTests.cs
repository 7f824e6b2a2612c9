using BriraVo.Dialog;
using BriraVo.MenuSystem;
using BriraVo.Util;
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
                GameInput input = GameHost.Press(BaseMenu.MENU_SELECT);

                Conversation conversation = new Conversation(7, true, new bool[] { true, false, false, false }, false);
                conversation.activate(usage);
                for (int i = 0; i < 20 && !conversation.completed; i++)
                {
                    conversation.update(0.016f, usage, main.characters, input);
                }

                Assert.True(conversation.completed);
                Assert.False(conversation.isActive());
            });
        }
    }
}
