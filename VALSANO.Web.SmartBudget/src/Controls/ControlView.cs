/*
 * Wraps one WinForms control built from a ControlTemplate. A subclass supplies the control through
 * SetControl, which moves the Paint subscription so this view's own Paint event relays the
 * control's paints. The template drives layout: BasicDraw turns percentage sizes into pixels
 * against the container, applies the enabled and visible flags, adds the control, lets child
 * templates draw into it and sets its tooltip, while BindAnchors maps the move and extend flags to
 * anchors. String attributes are copied onto writable properties by reflection. Several instance
 * methods return without effect when the control belongs to another thread.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using VALSANO.Web.SmartBudget.Interfaces;
using EditableModes = VALSANO.Web.SmartBudget.Classes.EditableModes;
using Infragistics.Win.UltraWinToolTip;
using Control=System.Windows.Forms.Control;

namespace VALSANO.Web.SmartBudget.Controls
{
	internal class ControlView : BaseEventsProvider
	{
		/// <summary>
		/// Template supplying the name, sizes, flags, child templates and tooltip title.
		/// </summary>
		private readonly ControlTemplate m_model;
		private Control m_control;

		/// <summary>
		/// True when the control or any of its descendants has focus; false while no control is
		/// set.
		/// </summary>
		public virtual bool IsActive
		{
			get
			{
				return 
					m_control != null && 
					(m_control.Focused || m_control.ContainsFocus);
			}
		}

		/// <summary>
		/// Returns -1 while no control is set, and the setter is ignored then; Top behaves the same
		/// way.
		/// </summary>
		public int Left
		{
			get
			{
				if (m_control == null) return -1;
				return m_control.Left;
			}
			set
			{
				if (m_control != null)m_control.Left = value;
			}
		}

		public int Top
		{
			get
			{
				if (m_control == null) return -1;
				return m_control.Top;
			}
			set
			{
				if (m_control != null)m_control.Top = value;
			}
		}

		public bool Visible
		{
            get { return m_control != null && m_control.Visible; }
			set { m_control.Visible = value; }
		}

		public bool Enabled
		{
			get { return m_control.Enabled; }
			set { m_control.Enabled = value; }
		}

		/// <summary>
		/// Hides the base Paint event; it is raised from control_OnPaint with the wrapped control
		/// as sender.
		/// </summary>
		public new event PaintEventHandler Paint;

		public ControlView(ControlTemplate model)
		{
			m_model = model;
		}

		
		protected void SetControl(Control contr)
		{
			// When the current control is owned by another thread, the swap is skipped and the old
			// control keeps its subscription.
			if (m_control != null && m_control.InvokeRequired) return;

			// The old control is unsubscribed first, so a replaced control stops forwarding paints
			// to this view.
			if (m_control != null) 
			{
				m_control.Paint -= new PaintEventHandler(control_OnPaint);
			}
			m_control = contr;
			if (m_control != null) 
			{
				m_control.Paint += new PaintEventHandler(control_OnPaint);
			}
		}

		private void control_OnPaint(object sender, PaintEventArgs e)
		{
            if (Paint != null) Paint(sender, e);
		}

		public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
		{
			if (m_control == null || m_control.InvokeRequired) return;
			SetReflectedControlAttribs(attributesDictionary, m_control);
		}

		/// <summary>
		/// StringDictionary keys are case-insensitive, so keys in any casing match the lowercased
		/// property names. Only Color, int, short, string and bool properties are assigned;
		/// properties of other types are left as they are.
		/// </summary>
		public static void SetReflectedControlAttribs(StringDictionary attributesDictionary, object ctrl)
		{
			if (attributesDictionary == null || 
                    attributesDictionary.Count == 0 || ctrl == null) return;
			foreach (PropertyInfo pi in ctrl.GetType().GetProperties()) 
			{
				if (pi.CanWrite && attributesDictionary.ContainsKey(pi.Name.ToLower()))
				{
					string val = attributesDictionary[pi.Name.ToLower()];
					Type tp = pi.PropertyType;
					if (tp == typeof(Color)) 
					{
						pi.SetValue(ctrl, Color.FromName(val), null);
					}
					// Trailing quotes are trimmed and conversion errors are swallowed, so "12\""
					// sets 12 while "abc" leaves the property unchanged. Short and bool
					// conversions are not wrapped this way.
					if (tp == typeof(int))
					{
                        try 
                        {
                            pi.SetValue(ctrl, Convert.ToInt32(val.TrimEnd('"')), 
                                                                          null);
                        } 
                        catch {}
					}
					if (tp == typeof(short))
					{
						pi.SetValue(ctrl, Convert.ToInt16(val), null);
					}
					if (tp == typeof(string))
					{
                        // Bold tags are stripped, so "<b>Total</b>" becomes "Total".
                        pi.SetValue(ctrl, val.Replace("<b>","").Replace("</b>",""), 
                                                                          null);
					}
					if (tp == typeof(bool))
					{
                        // Quotes are trimmed at both ends, so "\"true\"" becomes true.
                        pi.SetValue(ctrl, Convert.ToBoolean(val.Trim('"')), null);
					}
				}
			}
		}

		public void BindAnchors(bool withExtend)
		{
			if (m_control == null || m_control.InvokeRequired) return;
			m_control.Anchor = GetControlAnchors(m_model, withExtend);
		}

		/// <summary>
		/// Example: MoveRight false, MoveBottom true, withExtend true and ExtendRight true give
		/// Left|Bottom|Right. A percentage width adds Left|Right and a percentage height adds
		/// Top|Bottom, so the control stretches with its container.
		/// </summary>
		public static AnchorStyles GetControlAnchors(
                                  ControlTemplate model, bool withExtend)
		{
			AnchorStyles conAnchor = model.MoveRight ? AnchorStyles.Right : 
                                                                AnchorStyles.Left;
			if (model.MoveBottom)
			{
				conAnchor |= AnchorStyles.Bottom;
			}
			else
			{
				conAnchor |= AnchorStyles.Top;
			}
			if (withExtend)
			{
				if (model.ExtendRight) conAnchor |= AnchorStyles.Right;
				if (model.ExtendBottom) conAnchor |= AnchorStyles.Bottom;
			}
			if (model.WidthStr.EndsWith("%"))
			{
				conAnchor |= AnchorStyles.Left | AnchorStyles.Right;
			}
			if (model.HeightStr.EndsWith("%"))
			{
				conAnchor |= AnchorStyles.Top | AnchorStyles.Bottom;
			}
			return conAnchor;
		}

		#region Drawing methods

		/// <summary>
		/// Percentage sizes are computed once from the container's current size. For example, "50%"
		/// of a 300-pixel width gives 150, and the int cast truncates any fraction. The control is
		/// added before its children are drawn into it, and the tooltip is set only when a manager
		/// is given and returns info.
		/// </summary>
		public static void BasicDraw(
            ControlTemplate model, Control container, 
            Control control, UltraToolTipManager uttm)
		{
			control.Name = model.Definition.ObjCode;
			if (model.WidthStr.EndsWith("%"))
			{
				control.Width = (int)
                   (double.Parse(model.WidthStr.Trim('%'))*container.Width/100.0);
			}
			if (model.HeightStr.EndsWith("%"))
			{
				control.Height = (int)
                  (double.Parse(model.HeightStr.Trim('%'))*container.Height/100.0);
			}
			if (model.Editable == Classes.EditableModes.DISABLED) control.Enabled = false;
			control.Visible = model.Visible;
			container.Controls.Add(control);
			if (model.ChildControls != null)
			{
				DrawChilds(model, control, uttm);
			}

			if (uttm == null) return; 
			UltraToolTipInfo info = uttm.GetUltraToolTip(control);
			if (info != null)
			{
				info.ToolTipText = model.Definition.Title;
			}
		}

		/// <summary>
		/// Each child is cast to IDrawable and draws itself into this control.
		/// </summary>
		internal static void DrawChilds(ControlTemplate model, 
                        Control container, UltraToolTipManager uttm)
		{
			foreach (IControl child in model.ChildControls)
			{
                ((IDrawable)child).Draw(container, uttm);
			}
		}

		/// <summary>
		/// Passes no tooltip manager, so BasicDraw skips the tooltip step.
		/// </summary>
		public virtual void Draw(Control container)
		{
			if (m_control.InvokeRequired) return;
			BasicDraw(m_model, container, m_control, null);
		}

		public virtual void Draw(Control container, 
                                           UltraToolTipManager uttm)
		{
			if (m_control.InvokeRequired) return;
            BasicDraw(m_model, container, m_control, uttm);
		}
        #endregion

		protected void FocusNextControl()
		{
			FocusNextControl(m_control);
		}

		/// <summary>
		/// Moves focus forward among tab-stop controls in the parent, including nested ones, and
		/// wraps around past the last control.
		/// </summary>
		public static void FocusNextControl(Control control)
		{
			if (control == null || control.Parent == null) return;
			control.Parent.SelectNextControl(control, 
                                                        true, true, true, true);
		}
	}
}
