/*
 * Plain settable data for one tutorial step: the explanation text, a target-element provider,
 * highlight padding and corner radius, callout placement, whether clicks pass through to the
 * target, and a hook that receives an Action.
 */
using System;
using System.Windows;

namespace WindowFit.ViewModels
{
    public enum CalloutPlacement
    {
        Auto,
        Right,
        Bottom,
        Left,
        Top
    }

    /// <summary>
    /// 튜토리얼 한 단계. Target이 없으면 강조 없이 가운데에 설명만 표시
    /// </summary>
    public class TutorialStep
    {
        public string Text { get; set; }
        /// <summary>
        /// Held as a function rather than an element, so the element is only looked up when the
        /// delegate is invoked.
        /// </summary>
        public Func<FrameworkElement> Target { get; set; }
        public Thickness Padding { get; set; }
        public double CornerRadius { get; set; }
        public CalloutPlacement Placement { get; set; } = CalloutPlacement.Auto;
        public bool AllowTargetClickThrough { get; set; }
        public Action<Action> AttachAutoAdvance { get; set; }
    }
}
