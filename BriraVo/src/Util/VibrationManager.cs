/*
 * Keeps one rumble level per player that fades linearly: vibrate sets a level and a decay rate,
 * and each update sends the current level to that player's gamepad and lowers it. Nothing reaches
 * a pad unless update is called regularly.
 */
using Microsoft.Xna.Framework.Input;

namespace BriraVo.Util
{
    public class VibrationManager
    {
        private static VibrationManager onlyOne;

        /// <summary>
        /// Created lazily on first use and shared by every caller.
        /// </summary>
        public static VibrationManager getInstance() {
            if(onlyOne == null) {
                onlyOne = new VibrationManager();
            }
            return onlyOne;
        }

        private float[] amounts;
        private float[] depreciationRates;

        private VibrationManager() {
            amounts = new float[Main.MAX_PLAYERS];
            for(int i = 0; i < amounts.Length; i++) {
                amounts[i] = 0;
            }
            depreciationRates = new float[Main.MAX_PLAYERS];
            for(int i = 0; i < depreciationRates.Length; i++) {
                depreciationRates[i] = 0;
            }
        }

        public void update() {
            // Assumes a fixed step of 0.01 s per call.
            update(0.01f);
        }

            public void update(float elapsedTime) {
                for(int i = 0; i < Main.MAX_PLAYERS; i++) {
                    // Pads whose vibration setting is 0 get no motor updates, but their levels
                    // still fade.
                    if(Main.saveData != null && Main.saveData.vibration[i] > 0) {
                        GamePad.SetVibration(GameInput.playerIndecies[i], amounts[i], amounts[i]);
                    }
                    if(amounts[i] > 0) {
                        amounts[i] -= depreciationRates[i] * elapsedTime;
                        if(amounts[i] < 0)
                            amounts[i] = 0;
                    }
                }
            }

            public void vibrate(int playerIndex) {
                // Setting 1 gives half strength for 0.25 s, setting 2 full strength for 0.5 s;
                // setting 0 gives none.
                float amount = Main.saveData.vibration[playerIndex] / 2f;
                float time = Main.saveData.vibration[playerIndex] * 0.25f;
                if(time > 0)
                    vibrate(playerIndex, amount, time);
            }

            public void vibrate(int playerIndex, float time) {
                if(time > 0)
                    vibrate(playerIndex, Main.saveData.vibration[playerIndex] / 2f, time);
            }

            public void vibrate(int playerIndex, float amount, float time) {
                amounts[playerIndex] = amount;
                // Linear fade: amount 0.8 over 0.1 s gives 8 per second, so ten update() calls
                // reach zero. A new call replaces any rumble still running.
                depreciationRates[playerIndex] = amount / time;
            }

            public void reset() {
                for(int i = 0; i < Main.MAX_PLAYERS; i++) {
                    amounts[i] = 0;
                }
                for(int i = 0; i < Main.MAX_PLAYERS; i++) {
                    GamePad.SetVibration(GameInput.playerIndecies[i], 0, 0);
                }
            }
        }
    }
