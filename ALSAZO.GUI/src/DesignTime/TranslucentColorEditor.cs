/*
 * Adds an alpha slider to the stock color drop-down editor. ColorUIWrapper uses reflection to
 * create the ColorEditor's non-public nested ColorUI control. It docks a vertical 0–255 slider and
 * a value label on the control's right side, and calls the control's Start, End and Value members
 * through reflection. EditValue builds the wrapper once and starts it on the current value, which
 * sets the slider to that color's alpha. It then shows the drop-down, applies the picked color
 * with the slider's alpha, and finally calls End.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel;

namespace ALSAZO.GUI.DesignTime
{
	public partial class TranslucentColorEditor : ColorEditor
	{
		public partial class ColorUIWrapper
		{
			private Control		m_instance;		//an internal System.Drawing.Design.ColorEditor.ColorUI

			private MethodInfo	m_start;
			private MethodInfo	m_end;
			private PropertyInfo m_value;

			private TrackBar m_opaqueSlider;
			private Label m_opaqueSliderLabel;
			private bool reentrant = false;

			public ColorUIWrapper(TranslucentColorEditor owner)
			{
				// Reflection is used to reach the non-public ColorUI type, whose constructor takes
				// the owning ColorEditor.
				Type inner = typeof(ColorEditor).GetNestedType("ColorUI", BindingFlags.NonPublic|BindingFlags.CreateInstance);
				ConstructorInfo constructor = inner.GetConstructor(new Type[] {typeof(ColorEditor)});
				m_instance = (Control) constructor.Invoke(new Object[] {owner});
				Panel panel = new Panel();
				panel.BackColor = SystemColors.Control;
				panel.Dock = DockStyle.Right;
				panel.Width = 28;
				m_instance.Controls.Add(panel);
				m_opaqueSlider = new TrackBar();
				m_opaqueSlider.Orientation = Orientation.Vertical;
				m_opaqueSlider.Dock = DockStyle.Fill;
				m_opaqueSlider.TickStyle = TickStyle.None;
				m_opaqueSlider.Maximum = 255;
				m_opaqueSlider.Minimum = 0;
				m_opaqueSlider.ValueChanged += new EventHandler(sliderUpdate);
				panel.Controls.Add(m_opaqueSlider);
				m_opaqueSliderLabel = new Label();
				m_opaqueSliderLabel.Text = "255";
				m_opaqueSliderLabel.Dock = DockStyle.Bottom;
				m_opaqueSliderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				panel.Controls.Add(m_opaqueSliderLabel);
				m_start = m_instance.GetType().GetMethod("Start");
				m_end = m_instance.GetType().GetMethod("End");
				m_value = m_instance.GetType().GetProperty("Value");
				m_instance.SizeChanged += new EventHandler(instanceSizeChanged);
			}
			public Control Control
			{
				get
				{
					return m_instance;
				}
			}
			public Object Value
			{
				get
				{
					Object result = m_value.GetValue(m_instance, new object[] {});
					if(result is Color && !((Color) result).IsEmpty) 
					{
						// The slider's alpha replaces the picked color's alpha: slider 128 with
						// red gives ARGB 128, 255, 0, 0. Color.Empty, when nothing was picked, and
						// results that are not a Color pass through unchanged.
						result = Color.FromArgb(m_opaqueSlider.Value, (Color) result);
					}
					return result;
				}
			}
			/// <summary>
			/// Starts the wrapped ColorUI on the value and sets the alpha slider from it.
			/// </summary>
			public void Start(IWindowsFormsEditorService service, Object value)
			{
				if(value is Color)
				{
					// The slider starts at the incoming color's alpha, so leaving it untouched
					// keeps the original transparency. A non-Color value leaves the slider where
					// the previous edit left it.
					m_opaqueSlider.Value = ((Color) value).A;
				}
				m_start.Invoke(m_instance, new object[] {service, value});
			}
			public void End()
			{
				m_end.Invoke(m_instance, new object[] {});
			}
			private void instanceSizeChanged(object sender, System.EventArgs e)
			{
				// Setting m_instance.Size below raises SizeChanged again, and this flag stops that
				// nested call from resizing a second time.
				if(reentrant) 
				{
					return;
				}
				try
				{
					reentrant = true;
					// size the ColorUI to fit its first page, its tab and the slider
					TabControl tabs = (TabControl)m_instance.Controls[0];
					Size margins = tabs.TabPages[0].Controls[0].Size;
					Rectangle tabRect = tabs.GetTabRect(0);
					// The width is the slider's width plus the width of the first page's first
					// child. The height is that child's height plus the height of the tab header.
					m_instance.Size = new Size(m_opaqueSlider.Width + margins.Width, margins.Height + tabRect.Height);

				}
				finally
				{
					reentrant = false;
				}
			}

			private void sliderUpdate(Object sender, EventArgs e)
			{
				// Keeps the label under the slider showing the current alpha number.
				m_opaqueSliderLabel.Text = m_opaqueSlider.Value.ToString();
			}
		}

		ColorUIWrapper m_ColorUI;
	
		public TranslucentColorEditor() : base()
		{
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(provider != null)
			{
				IWindowsFormsEditorService edsvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if(edsvc != null)
				{
					// The wrapper and its ColorUI are created on first use and reused for every
					// later edit by this editor.
					if(m_ColorUI == null)
					{
						m_ColorUI = new ColorUIWrapper(this);
					}
					m_ColorUI.Start(edsvc, value);
					edsvc.DropDownControl(m_ColorUI.Control);
					// If the result is null or Color.Empty, the incoming value is kept, so closing
					// without picking a color changes nothing.
					if(m_ColorUI.Value != null && (Color) m_ColorUI.Value != Color.Empty)
					{
						value = m_ColorUI.Value;
					}
					m_ColorUI.End();
				}
			}			
			return value;
		}
	}
}
