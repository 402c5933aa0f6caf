/*
 * Renders a heart button that grows and shifts from light blue toward red as it is clicked. Its
 * only state is size, which each click raises by 0.1. On every render, BuildRenderTree writes size
 * and the color from GetHeartColor into CSS custom properties on the button's inline style. The
 * SVG and the style block read those properties to scale and fill the heart.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace WelriTor.Client.Pages.components
{
    public class HeartButton : ComponentBase
    {
        /// <summary>
        /// The SVG takes its scale and fill from the --heart-size and --heart-color custom
        /// properties that BuildRenderTree sets on the enclosing button.
        /// </summary>
        private const string HeartSvg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\" fill=\"var(--heart-color)\" class=\"heart-svg\" style=\"transform: scale(var(--heart-size));\">" +
            "<path d=\"M12 21.35l-1.45-1.32C5.4 15.36 2 12.28 2 8.5 2 5.42 4.42 3 7.5 3c1.74 0 3.41.81 4.5 2.09C13.09 3.81 14.76 3 16.5 3 19.58 3 22 5.42 22 8.5c0 3.78-3.4 6.86-8.55 11.54L12 21.35z\"></path></svg>";

        /// <summary>
        /// The class defaults apply only until the inline style on the button overrides them. This
        /// style block is emitted with every instance of the component.
        /// </summary>
        private const string HeartStyle =
            "<style>\r\n" +
            "    .heart-button {\r\n" +
            "        background: transparent;\r\n" +
            "        border: none;\r\n" +
            "        cursor: pointer;\r\n" +
            "        padding: 0;\r\n" +
            "        margin: 0;\r\n" +
            "        display: inline-flex; /* Ensures button is inline with text */\r\n" +
            "        vertical-align: middle; /* Aligns button vertically with text */\r\n" +
            "        --heart-size: 1; /* Default size */\r\n" +
            "        --heart-color: #ADD8E6; /* Default color (light blue) */\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .heart-svg {\r\n" +
            "        width: 24px; /* Adjust size as needed */\r\n" +
            "        height: 24px; /* Adjust size as needed */\r\n" +
            "        transition: transform 0.3s ease, fill 0.3s ease; /* Smooth scaling and color transition */\r\n" +
            "        fill: var(--heart-color);\r\n" +
            "    }\r\n" +
            "\r\n" +
            "\r\n" +
            "\r\n" +
            "</style>";

        /// <summary>
        /// Only grows; nothing resets it or caps it, so the heart keeps scaling up with each click.
        /// </summary>
        private double size = 1.0; // Default size

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "aria-label", "Easter Egg");
            builder.AddAttribute(2, "class", "heart-button");
            // Because the callback targets this component, each click causes a re-render that
            // picks up the new size and color.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            // InvariantCulture keeps the decimal point a period. A comma decimal, which some
            // cultures produce, would not be valid CSS here.
            builder.AddAttribute(4, "style", "--heart-size: " + size.ToString(CultureInfo.InvariantCulture) + "; --heart-color: " + GetHeartColor() + ";");
            builder.AddMarkupContent(5, HeartSvg);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n");
            builder.AddMarkupContent(7, HeartStyle);
        }

        private void OnClick(MouseEventArgs e)
        {
            // Starting from 1.0, about ten clicks bring size to 2.0, where the color reaches its
            // end point.
            size += 0.1; // Increase size on click
        }

        private string GetHeartColor()
        {
            // Define min and max values for size
            double minSize = 1.0;
            // Sizes from 1.0 to 2.0 map onto the full color range. Above 2.0 the factor is capped
            // at 1, so the color stays red while the scale keeps growing.
            double maxSize = 2.0;

            // Calculate interpolation factor
            double interpolationFactor = (size - minSize) / (maxSize - minSize);

            // Ensure interpolation factor is between 0 and 1
            interpolationFactor = Math.Min(interpolationFactor, 1.0);

            // Calculate interpolated color values (interpolate between light blue and red)
            int startColorR = 173; // Light blue (173, 216, 230)
            int startColorG = 216;
            int startColorB = 230;

            int endColorR = 255; // Red (255, 0, 0)
            int endColorG = 0;
            int endColorB = 0;

            // Each channel is interpolated linearly and then truncated by the int cast. For a size
            // of exactly 1.5, the factor is 0.5 and the result is rgb(214, 108, 115).
            int interpolatedColorR = (int)(startColorR + (endColorR - startColorR) * interpolationFactor);
            int interpolatedColorG = (int)(startColorG + (endColorG - startColorG) * interpolationFactor);
            int interpolatedColorB = (int)(startColorB + (endColorB - startColorB) * interpolationFactor);

            // Construct and return color string based on interpolated values
            return $"rgb({interpolatedColorR}, {interpolatedColorG}, {interpolatedColorB})";
        }
    }
}
