/*
 * Styles the native date field and routes border updates through TesouroDatePickerDroidHelper. On
 * attach it builds a white rounded outline and shows the element's PlaceHolder as the text. Later
 * property changes go to the base renderer first and then to the helper.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PelviRen.CustomRenderers;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class TesouroDatePickerDroidRenderer : DatePickerRenderer
    {
        TesouroDatePickerDroidHelper _helper;

        public TesouroDatePickerDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The helper applies its own unfilled outline in its constructor, and the
                // white-filled drawable below then replaces it.
                _helper = new TesouroDatePickerDroidHelper(Control);
            }

            var gd = new GradientDrawable();
            gd.SetColor((int)Color.White);
            gd.SetCornerRadius(10);
            Control.Gravity = GravityFlags.CenterVertical;
            gd.SetStroke(2, Color.LightGray);
            Control.SetHintTextColor(Color.LightGray);
            Control.SetBackground(gd);
            Control.Text = ((TesouroDatePicker)Element).PlaceHolder;

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // A change to BorderColor, BorderRadius or BorderWidth makes the helper swap the
            // white-filled drawable back to its unfilled outline.
            _helper.UpdateBorderByPropertyName(e.PropertyName);
        }
    }
}
