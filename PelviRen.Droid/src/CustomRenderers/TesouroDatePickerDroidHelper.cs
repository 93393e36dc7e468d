/*
 * Gives a native date-picker view a rounded, light-gray outline. The border is applied on
 * construction and rebuilt whenever one of three border property names is reported.
 */
using Android.Content.Res;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class TesouroDatePickerDroidHelper
    {
        readonly View _control;

        public TesouroDatePickerDroidHelper(View control)
        {
            _control = control;

            UpdateBorder();
        }


        public void UpdateBorder()
        {
            // No fill colour is set, and the stroke and radius are fixed pixel values, so a
            // rebuild gives the same outline whatever the element's border properties hold.
            var gd = new GradientDrawable();
            gd.SetStroke(2, Android.Graphics.Color.LightGray);
            gd.SetCornerRadius(10);
            _control.SetBackground(gd);
        }

        public void UpdateBorderByPropertyName(string propertyName)
        {
            if (propertyName == "BorderColor"
                || propertyName == "BorderRadius"
                || propertyName == "BorderWidth")
                UpdateBorder();
        }
    }
}
