// Stand-in for Mono.Android's views and widgets (Android.Views, Android.Widget): the views that
// the layouts hold, their events, and the list adapters, as far as the app calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Graphics;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum Keycode { DpadCenter = 23, Enter = 66 }
	public enum KeyEventActions { Down = 0, Up = 1 }

	public class KeyEvent
	{
		public KeyEventActions Action { get; set; }
	}

	public class View
	{
		internal Activity Activity;
		internal string IdName, Background;

		public int Id { get; set; }
		public ViewGroup Parent { get; internal set; }
		public ViewStates Visibility { get; set; }
		public Animation Animation { get; set; }
		public object WindowToken => Activity;
		public bool HasOnClickListeners => Click != null;

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public void SetBackgroundResource(int resid) => Background = Device.Current.Name(resid);

		public T FindViewById<T>(int id) where T : View => All().FirstOrDefault(v => v.Id == id) as T;

		internal virtual IEnumerable<View> All() { yield return this; }

		/// <summary>A tap is a touch down and up and then, when no touch handler took it, a click.</summary>
		internal virtual void Tap()
		{
			var handled = false;
			foreach (var action in new[] { "down", "up" })
			{
				var e = new TouchEventArgs { Handled = false };
				Touch?.Invoke(this, e);
				handled |= Touch != null && e.Handled;
			}
			if (!handled) Click?.Invoke(this, EventArgs.Empty);
		}

		internal void Key(Keycode code)
		{
			foreach (var action in new[] { KeyEventActions.Down, KeyEventActions.Up })
				KeyPress?.Invoke(this, new KeyEventArgs { KeyCode = code, Event = new KeyEvent { Action = action } });
		}

		internal void Focused(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs { HasFocus = hasFocus });

		internal virtual string State() => "";

		internal virtual void Describe(StringBuilder output, string indent)
		{
			if (IdName != null)
				output.AppendLine(indent + GetType().Name + " " + IdName + State() + (Background == null ? "" : " background=" + Background) + (Visibility == ViewStates.Visible ? "" : " " + Visibility.ToString().ToLowerInvariant()));
		}

		public interface IOnClickListener
		{
			void OnClick(View v);
		}

		public class TouchEventArgs : EventArgs
		{
			public bool Handled { get; set; }
		}

		public class KeyEventArgs : EventArgs
		{
			public bool Handled { get; set; }
			public Keycode KeyCode { get; set; }
			public KeyEvent Event { get; set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public bool HasFocus { get; set; }
		}
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View>();

		internal void Add(View child)
		{
			child.Parent = this;
			Children.Add(child);
		}

		internal override IEnumerable<View> All() => base.All().Concat(Children.SelectMany(c => c.All()));

		/// <summary>
		/// This stub ignores the request; on Android it keeps the parent and its ancestors from
		/// intercepting the rest of the current touch gesture.
		/// </summary>
		public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }

		internal override void Describe(StringBuilder output, string indent)
		{
			base.Describe(output, indent);
			foreach (var child in Children) child.Describe(output, indent);
		}
	}

	public class LayoutInflater
	{
		readonly Activity activity;

		internal LayoutInflater(Activity activity) { this.activity = activity; }

		/// <summary>
		/// The root argument is ignored here, so the view comes back unattached; Android's Inflate
		/// with a non-null root adds the new view to that root and returns the root.
		/// </summary>
		public View Inflate(int resource, ViewGroup root) => Device.Current.Inflate(resource, activity);
	}
}

namespace Android.Views.Animations
{
	public class Animation
	{
		public long Duration { get; set; }
	}

	public class AlphaAnimation : Animation
	{
		/// <summary>
		/// Both alpha values are dropped in this stub, so the animation keeps only the Duration set
		/// on it; Android's AlphaAnimation fades between them.
		/// </summary>
		public AlphaAnimation(float fromAlpha, float toAlpha) { }
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }

	public class InputMethodManager
	{
		public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags) => windowToken != null;
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class LinearLayout : ViewGroup { }
	public class FrameLayout : ViewGroup { }
	public class ScrollView : ViewGroup { }

	public class TextView : View
	{
		Color? color;

		public string Text { get; set; }
		public string Hint { get; set; }

		public Java.Lang.ICharSequence TextFormatted
		{
			get => new Android.Text.Spanned(Text);
			set => Text = value?.ToString();
		}

		public void SetTextColor(Color color) => this.color = color;

		internal override string State() => " \"" + Text + "\"" + (color == null ? "" : " color=" + color);
	}

	public class EditText : TextView { }
	public class Button : TextView { }

	public class RadioButton : Button
	{
		internal bool IsChecked;

		public bool Checked
		{
			get => IsChecked;
			set { if (Parent is RadioGroup group && value) group.Check(this); else IsChecked = value; }
		}

		internal override void Tap()
		{
			Checked = true;
			base.Tap();
		}

		internal override string State() => base.State() + (IsChecked ? " checked" : "");
	}

	public class RadioGroup : LinearLayout
	{
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		internal void Check(RadioButton button)
		{
			if (button.IsChecked) return;
			foreach (var other in Children.OfType<RadioButton>()) other.IsChecked = other == button;
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs { CheckedId = button.Id });
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public int CheckedId { get; set; }
		}
	}

	public class ImageView : View
	{
		internal string Image;

		public void SetImageResource(int resId) => Image = Device.Current.Name(resId);
		public void SetImageBitmap(Bitmap bm) => Image = bm?.ToString();

		internal override string State() => Image == null ? "" : " image=" + Image;
	}

	public class ImageButton : ImageView { }

	public class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs
		{
			public int Position { get; set; }
		}
	}

	/// <summary>Every row of the adapter is made when it is set, so each row can be seen and tapped.</summary>
	public class ListView : AdapterView
	{
		BaseAdapter adapter;
		internal List<View> Rows = new List<View>();

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public BaseAdapter Adapter
		{
			get => adapter;
			set
			{
				adapter = value;
				Rows = Enumerable.Range(0, value.Count).Select(i => value.GetView(i, null, this)).ToList();
			}
		}

		internal void Item(int position)
		{
			base.Tap();
			ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });
		}

		internal override void Describe(StringBuilder output, string indent)
		{
			base.Describe(output, indent);
			for (var i = 0; i < Rows.Count; i++)
			{
				output.AppendLine(indent + "  row " + i + ":");
				Rows[i].Describe(output, indent + "    ");
			}
		}
	}

	public abstract class BaseAdapter
	{
		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}
}
