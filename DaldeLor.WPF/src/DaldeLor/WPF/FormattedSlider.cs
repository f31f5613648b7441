/*
 * Slider whose automatic drag tooltip shows text built from AutoToolTipFormat instead of the value
 * the base class shows. When a drag starts and on each drag step, the base handler runs first and
 * the formatted text then replaces its tooltip content. The tooltip is read by reflection from the
 * base class's private field and cached.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DaldeLor.WPF
{
	public sealed class FormattedSlider : Slider
	{
#region Fields
		private ToolTip autoToolTip;

		private string autoToolTipFormat;
#endregion

#region Constructors
		public FormattedSlider()
		{
		}
#endregion

#region Properties
		public string AutoToolTipFormat
		{
			get
			{
				return autoToolTipFormat;
			}
			set
			{
				autoToolTipFormat = value;
			}
		}
#endregion

#region Methods
		protected override void OnThumbDragStarted(DragStartedEventArgs e)
		{
			// Runs before formatting so the base slider's own tooltip update does not overwrite
			// the formatted text.
			base.OnThumbDragStarted(e);
			FormatAutoToolTipContent();
		}

		protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
		{
			base.OnThumbDragCompleted(e);
		}

		protected override void OnThumbDragDelta(DragDeltaEventArgs e)
		{
			base.OnThumbDragDelta(e);
			FormatAutoToolTipContent();
		}

		private void FormatAutoToolTipContent()
		{
			// A null or empty format leaves the tooltip content as the base slider sets it. With
			// AutoToolTipPlacement None the base slider creates no tooltip, so there is none to format.
			if (!string.IsNullOrEmpty(AutoToolTipFormat) && AutoToolTipPlacement != AutoToolTipPlacement.None)
			{
				// The value is scaled by 100 and rounded, so with Value 0.256 and format "{0}%"
				// the tooltip reads "26%".
				GetAutoToolTip().Content = string.Format(AutoToolTipFormat, Math.Round(this.Value * 100.0, 0));
			}
		}

		private ToolTip GetAutoToolTip()
		{
			// A null from the lookup is not cached, so the lookup repeats on the next call.
			if (autoToolTip == null)
			{
				var field = typeof(Slider).GetField("_autoToolTip", (BindingFlags.Instance | BindingFlags.NonPublic));
				autoToolTip = field.GetValue(this) as ToolTip;
			}
			return autoToolTip;
		}
#endregion
	}
}
