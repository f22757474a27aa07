/*
 * Maps the palette names used by sequencer commands to fixed Unity colors. Names are matched
 * case-insensitively against the enum. Anything unmatched becomes Color.clear, which the filter
 * commands treat as a request to clear.
 */
using System;

using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public static class ColorPalette
    {
        /// <summary>
        /// The order fixes the underlying values, from clear = 0 through pink = 14. Enum.Parse also
        /// accepts these values as numeric strings.
        /// </summary>
        public enum ColorList
        {
            clear, reset, red, blue,
            black, white, purple, fire,
            green, skyblue, night,
            day, peacock, gray, pink
        }

        /// <summary>
        /// 색상을 얻어올때 사용합니다.
        /// </summary>
        /// <param name="colorName">색깔 이름입니다.</param>
        /// <returns></returns>
        public static Color GetColor(string colorName)
        {
            ColorList ChangeColor;
            Color color = Color.clear;

            // Enum.Parse ignores case here, so "Red" and "RED" both give red, and a numeric string
            // such as "3" yields blue. Null, empty or unknown names throw and fall back to clear.
            try
            {
                ChangeColor = (ColorList)Enum.Parse(typeof(ColorList), colorName, true);
            }
            catch (Exception)
            {
                ChangeColor = ColorList.clear;
            }

            // Every entry except clear and reset yields a nonzero color. Callers can therefore use
            // equality with Color.clear to tell a clear request from a real color.
            switch (ChangeColor)
            {
                case ColorList.clear:
                    color = Color.clear;
                    break;
                // reset is another name for the same transparent result as clear.
                case ColorList.reset:
                    color = Color.clear;
                    break;
                case ColorList.red:
                    color = new Color(0.47843137f, 0.13725491f, 0.13725491f, 0.74509805f);
                    break;
                case ColorList.blue:
                    color = new Color(0.015686275f, 0.11764706f, 0.37254903f, 0.64705884f);
                    break;
                case ColorList.black:
                    color = new Color(0f, 0.023529412f, 0.023529412f, 0.8392157f);
                    break;
                case ColorList.white:
                    color = new Color(1f, 1f, 1f, 0.91764706f);
                    break;
                case ColorList.purple:
                    color = new Color(0.33333334f, 0.15686275f, 0.52156866f, 0.74509805f);
                    break;
                case ColorList.fire:
                    color = new Color(0.8627451f, 0.20392157f, 0.12156863f, 0.9411765f);
                    break;
                case ColorList.green:
                    color = new Color(0.1764706f, 0.3529412f, 0.16470589f, 0.78431374f);
                    break;
                case ColorList.skyblue:
                    color = new Color(0.76862746f, 0.8666667f, 0.972549f, 0.8039216f);
                    break;
                case ColorList.night:
                    color = new Color(0.15294118f, 0.105882354f, 0.21960784f, 0.91764706f);
                    break;
                case ColorList.day:
                    color = new Color(1f, 0.9411765f, 0.8392157f, 0.8156863f);
                    break;
                case ColorList.peacock:
                    color = new Color(0.07450981f, 0.5921569f, 0.6392157f, 1f);
                    break;
                case ColorList.gray:
                    color = new Color(0.54509807f, 0.54509807f, 0.54509807f, 0.7647059f);
                    break;
                case ColorList.pink:
                    color = new Color(0.9254902f, 0.85882354f, 0.8862745f, 0.8392157f);
                    break;
                // Reached when a numeric string parses to a value outside the list, such as "99".
                default:
                    color = Color.clear;
                    break;
            }

            return color;
        }
    }
}
