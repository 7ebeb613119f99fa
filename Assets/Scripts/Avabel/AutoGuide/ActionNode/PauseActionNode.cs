/*
 * A wait node that swaps any negative duration for a shared default, which is read from constant
 * data once, the first time any instance is built.
 */
namespace Avabel.AutoGuide.ActionNode
{
    public class PauseActionNode : WaitForSecondsActionNode
    {
        public static float CONST_AUTOGUIDE_PAUSE_TIME = 0.5f;

        private static bool IsLoadedConst = false;

        public PauseActionNode(float duration = -1f)
        {
            if (IsLoadedConst == false)
            {
                LoadConsts();
            }

            Duration = duration;
        }

        /// <summary>
        /// The new modifier hides the base property, so the negative-value fallback applies only
        /// when Duration is set through a PauseActionNode reference.
        /// </summary>
        public new float Duration
        {
            get => base.Duration;
            set
            {
                if (value < 0f)
                {
                    base.Duration = CONST_AUTOGUIDE_PAUSE_TIME;
                    return;
                }

                base.Duration = value;
            }
        }

        private static void LoadConsts()
        {
            var constElementForPauseTime = GlobalResources.GLOBAL_RESOURCES.constData.Find("AUTOGUIDE_PAUSE_TIME");
            if (constElementForPauseTime != null)
            {
                // Invariant culture makes a decimal point parse the same way on every device
                // locale.
                CONST_AUTOGUIDE_PAUSE_TIME = float.Parse(constElementForPauseTime.value[0], System.Globalization.CultureInfo.InvariantCulture);
            }

            // Set even when the constant is missing, so the lookup is not retried and the 0.5
            // default stays.
            IsLoadedConst = true;
        }
    }
}
