using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Rendazo.Shared.UI.Controls
{
    /// <summary>
    /// An image that plays all frames of an animated GIF in a loop.
    /// </summary>
    public class AnimatedImage : Image
    {
        private Uri _uriSource;

        /// <summary>
        /// The GIF to show; setting it decodes the frames and starts the animation.
        /// </summary>
        public Uri UriSource
        {
            get { return _uriSource; }
            set
            {
                _uriSource = value;
                var decoder = new GifBitmapDecoder(value, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
                var time = TimeSpan.Zero;
                foreach (var frame in decoder.Frames)
                {
                    animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                    time += TimeSpan.FromMilliseconds(100);
                }
                animation.Duration = time;
                Source = decoder.Frames[0];
                BeginAnimation(SourceProperty, animation);
            }
        }
    }
}
