using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ALSAZO.GUI.DesignTime
{
	public class FlagCheckedListBox : CheckedListBox
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set while CheckItems runs, because each SetItemChecked call raises ItemCheck again.
		/// </summary>
		private bool m_UpdateInProgress;
		private Type m_EnumType;
		private Enum m_EnumValue;

		public FlagCheckedListBox()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.CheckOnClick = true;
		}

        public FlagCheckedListBoxItem Add(int value, string text)
		{
			FlagCheckedListBoxItem item = new FlagCheckedListBoxItem(value, text);
			this.Items.Add(item);
			return item;
		}

		public FlagCheckedListBoxItem Add(FlagCheckedListBoxItem item)
		{
			this.Items.Add(item);
			return item;
		}

		override protected void OnItemCheck(ItemCheckEventArgs e)
		{
			base.OnItemCheck (e);

			// Programmatic checks from CheckItems land here; without this return each one would
			// call SetSelected and recurse.
			if(m_UpdateInProgress)
				return;
			
			// ItemCheck fires before the new state is stored, so GetValue still sees the old state
			// and e.NewValue supplies the change.
			FlagCheckedListBoxItem item = this.Items[e.Index] as FlagCheckedListBoxItem;

			SetSelected(item, e.NewValue);
		}

		//check 'as many items as possible' corresponding with 
		// bits set in the 'value' parameter
		protected void CheckItems(int value)
		{
			m_UpdateInProgress = true;

			//for all my Items...
			for(int i=0; i < this.Items.Count; i++)
			{
				FlagCheckedListBoxItem item = this.Items[i] as FlagCheckedListBoxItem;

				//the 'value' of the item...
				switch(item.Value)
				{
					case 0:
						//If the item's value is None (ie 'zero')
						//then it is only checked (ie on) if value (ie the bitmask) is zero
						SetItemChecked(i, value == 0);
						break;
					default:
						//if the item's value corresponds to a bit set in the bitmask...
						if((item.Value & value)==item.Value && item.Value != 0)
						{
							//then check it...
							SetItemChecked(i, true);
						}
						else
						{
							//otherwise uncheck it...
							SetItemChecked(i, false);
						}
						break;
				}
			}
			m_UpdateInProgress = false;
		}

		/// <summary>
		/// Unchecking a multi-bit item clears all its bits, so single-bit items it covers become
		/// unchecked too. Checking 1 and 2 also checks an item worth 3.
		/// </summary>
		protected void SetSelected(FlagCheckedListBoxItem item, 
			CheckState cs)
		{
			int val = item.Value;
			//selecting the 'zero' item first unchecks everything
			if(val == 0)
			{
				CheckItems(0);
			}
			//start from the bits of all checked items
			int add = GetValue();
			if(cs == CheckState.Unchecked)
			{
				//remove 'self' bits
				add &= (~val);
			}
			else
			{
				//add all the bits that 'self' has
				add |= val;
			}
			CheckItems(add);
		}

		/// <summary>
		/// ORs the values of checked items, so overlapping items add nothing twice.
		/// </summary>
		public int GetValue()
		{
			int val = 0;
			for(int i=0; i < this.Items.Count; i++)
			{
				FlagCheckedListBoxItem item = this.Items[i] as FlagCheckedListBoxItem;
				if(this.GetItemChecked(i))
				{
					val |= item.Value;
				}
			}
			return val;
		}

		/// <summary>
		/// One item per enum name, each labelled with its description.
		/// </summary>
		private void build()
		{
			string[] names = Enum.GetNames(m_EnumType);
			foreach(string name in names)
			{
				object val = Enum.Parse(m_EnumType, name);
				string desc = EnumDescriptionAttribute.GetDescription((Enum)val);
				// An underlying value outside the int range throws here.
				int val_i = (int) Convert.ChangeType(val, typeof(int));
				this.Add(val_i, desc);
			}
		}
		
		private void UpdateUI()
		{
			int v = (int) Convert.ChangeType(m_EnumValue, typeof(int));
			CheckItems(v);
		}

		/// <summary>
		/// Hidden from designer serialization; the value is set per edit and is not stored in form
		/// code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Enum Enum
		{
			get
			{
				// Built from the checked items, not from m_EnumValue.
				return (System.Enum)System.Enum.ToObject(m_EnumType, this.GetValue());
			}
			set
			{
				// Items are rebuilt for every assignment, so the list always matches the type of
				// the value assigned.
				this.Items.Clear();

				m_EnumType = value.GetType();
				build();
				m_EnumValue = value;
				UpdateUI();
			}
		}
	}

	public class FlagCheckedListBoxItem
	{
		public int Value;
		public string Text;

		public FlagCheckedListBoxItem(int value, string text)
		{
			this.Value = value;
			this.Text = text;
		}

		public override string ToString()
		{
			return Text;
		}

		public bool IsOneBit
		{
			get
			{
				// Clears the lowest set bit: 4 gives 4 & 3 = 0, 6 gives 6 & 5 = 4. Zero also
				// counts as one bit here.
				return (Value & (Value-1)) == 0;
			}
		}

		public bool ContainedBy(FlagCheckedListBoxItem that)
		{
			//this must be one bit, and contained by that...
			return this.IsOneBit && ( (this.Value & that.Value) == this.Value );
		}
	}
}
