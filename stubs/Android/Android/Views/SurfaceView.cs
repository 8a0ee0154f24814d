// Stand-in for Mono.Android's Android.Views.SurfaceView: the view a camera preview is drawn on,
// whose surface is ready once the view is added to its renderer.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceCreated(ISurfaceHolder holder);

        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);

        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public class SurfaceView : View
    {
        private readonly SurfaceHolder holder = new SurfaceHolder();

        public SurfaceView(Context context) : base(context)
        {
        }

        public ISurfaceHolder Holder => holder;

        /// <summary>
        /// Added to a view group, the view gets its surface, and the holder's callbacks hear it.
        /// </summary>
        internal void Attach()
        {
            holder.Callbacks.ForEach(c => c.SurfaceCreated(holder));
        }

        private sealed class SurfaceHolder : ISurfaceHolder
        {
            public List<ISurfaceHolderCallback> Callbacks { get; } = new List<ISurfaceHolderCallback>();

            public void AddCallback(ISurfaceHolderCallback callback)
            {
                Callbacks.Add(callback);
            }
        }
    }
}
