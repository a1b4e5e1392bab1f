/*
 * Extension methods that animate an element's opacity between two values over a given duration.
 * They can also drive its Visibility, forcing it visible at the start or collapsing it when the
 * fade ends. Fade and FadeOut are fixed presets of FadeFromTo, and each returns the element so
 * calls can be chained.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace CompactPlusConnect.UI
{
    public static class UIElementExtensions
    {
        public static UIElement FadeFromTo(this UIElement uiElement, double fromOpacity, double toOpacity, int durationInMilliseconds, bool loopAnimation, bool showOnStart, bool collapseOnFinish)
        {
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(durationInMilliseconds);
            DoubleAnimation fadeIn = new DoubleAnimation(fromOpacity, toOpacity, timeSpan);
            if (loopAnimation)
            {
                fadeIn.RepeatBehavior = RepeatBehavior.Forever;
            }

            uiElement.BeginAnimation(UIElement.OpacityProperty, fadeIn);

            if (showOnStart)
            {
                // show control on start
                uiElement.ApplyAnimationClock(UIElement.VisibilityProperty, null);
                uiElement.Visibility = Visibility.Visible;
            }

            if (collapseOnFinish)
            {
                // collapse control when done fading out
                ObjectAnimationUsingKeyFrames objectAnimation = new ObjectAnimationUsingKeyFrames() { Duration = timeSpan };
                // The single key frame sits at the end of the duration, so the element collapses
                // exactly when the opacity reaches its target.
                objectAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Collapsed, KeyTime.FromTimeSpan(timeSpan)));
                uiElement.BeginAnimation(UIElement.VisibilityProperty, objectAnimation);
            }

            return uiElement;
        }

        public static UIElement Fade(this UIElement uiElement, int durationInMilliseconds)
        {
            return uiElement.FadeFromTo(0, 1, durationInMilliseconds, false, true, false);
        }

        public static UIElement FadeOut(this UIElement uiElement, int durationInMilliseconds)
        {
            return uiElement.FadeFromTo(1, 0, durationInMilliseconds, false, false, true);
        }
    }

}
