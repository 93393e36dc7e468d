using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid
{
    /// <summary>
    /// Adds an eye icon at the end of an EditText and lets a tap on it switch the password between
    /// masked and visible.
    /// </summary>
    public class ShowHidePassEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            ConfigureControl();
        }

        protected override void OnDetached()
        {
        }

        void ConfigureControl()
        {
            // Assumes the effect is attached to an Entry; any other control makes the cast null
            // and the next line throws.
            var control = Control as EditText;

            control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.seevisibilityon, 0);
            // The icon is only a drawable, so taps are detected by position in a touch listener
            // rather than by a click handler.
            control.SetOnTouchListener(new OnDrawableTouchListener());
        }
    }

    public class OnDrawableTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        /// <summary>
        /// Acts only on finger release, so one tap toggles once instead of on both down and up.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            // make sure that the sent view is an EditView and the event is previously fired on ACTION_UP
            if (v is EditText && e.Action == MotionEventActions.Up)
            {
                EditText control = (EditText)v;
                // check if user click on the right area using the view-relative GetX() method
                if (e.GetX() >= (control.Width - control.GetCompoundDrawables()[2].Bounds.Width()))
                {
                    // A null transformation method means the text is shown in clear.
                    if (control.TransformationMethod == null)
                    {
                        // the text is visible, hide it as a password
                        control.TransformationMethod = PasswordTransformationMethod.Instance;
                        //Change image 
                        control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.seevisibilityon, 0);
                        // Changing the transformation method resets the cursor, so it is moved
                        // back to the end of the text.
                        control.SetSelection(control.Length()); // set cursor to the last character
                    }
                    else
                    {
                        // else show the text
                        control.TransformationMethod = null;
                        //Change image 
                        control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.seevisibilityoff, 0);
                        control.SetSelection(control.Length()); // set cursor to the last character
                    }
                    // Consumes the tap on the icon so the EditText does not also handle it.
                    return true;
                }
            }
            // Returning false passes every other touch to the EditText, keeping normal focus and
            // typing.
            return false;
        }
    }
}
