// Part of the stand-in device: the 360 x 640 dp screen. Lays the pages on top out and gives each
// element on screen whose type has an [ExportRenderer] its renderer (SetElement, Layout in
// pixels, Draw).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace StandIn
{
    public static class Screen
    {
        public const double Width = 360;

        public const double Height = 640;

        public const double StatusBar = 24;

        public const double ActionBar = 56;

        public const double FlyoutWidth = 280;

        private static List<Page> appeared = new List<Page>();

        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer RendererOf(VisualElement element)
        {
            return Renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        /// <summary>
        /// The element's children as the screen shows them: a list view's rows are its cells.
        /// </summary>
        public static IEnumerable<Element> ChildrenOf(Element element)
        {
            if (element is ListView list)
            {
                return list.TemplatedItems.Cast<Element>();
            }

            return ((IElementController)element).LogicalChildren;
        }

        /// <summary>
        /// Marks the element and its descendants as shown by the platform, as their renderers
        /// would, so that they measure, lay out and show their alerts.
        /// </summary>
        public static void Enable(Element element)
        {
            if (element == null)
            {
                return;
            }

            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
            }

            foreach (var child in ChildrenOf(element).ToList())
            {
                Enable(child);
            }
        }

        /// <summary>
        /// Lays the top page out and creates, lays out and draws the renderers on screen.
        /// </summary>
        public static void Refresh(Page top)
        {
            Enable(top);
            var shown = ShownPages(top).ToList();
            Appear(shown);
            LayoutPage(top, new Rectangle(0, StatusBar, Width, Height - StatusBar));
            foreach (var page in shown)
            {
                Render(page);
            }
        }

        /// <summary>
        /// Sends Disappearing to the pages that left the screen and Appearing to those that came
        /// on it, as the page renderers do.
        /// </summary>
        private static void Appear(List<Page> shown)
        {
            foreach (var page in appeared.Except(shown))
            {
                page.SendDisappearing();
            }

            foreach (var page in shown.Except(appeared))
            {
                page.SendAppearing();
            }

            appeared = shown;
        }

        /// <summary>
        /// The pages seen on screen with their containers: the current page of each navigation
        /// and carousel page, a flyout page's detail, and its flyout while it is open.
        /// </summary>
        private static IEnumerable<Page> ShownPages(Page page)
        {
            return page == null ? Enumerable.Empty<Page>() : new[] { page }.Concat(
                page is NavigationPage navigation ? ShownPages(navigation.CurrentPage)
                : page is CarouselPage carousel ? ShownPages(carousel.CurrentPage)
                : page is FlyoutPage flyout ? ShownPages(flyout.Detail).Concat(flyout.IsPresented ? ShownPages(flyout.Flyout) : Enumerable.Empty<Page>())
                : Enumerable.Empty<Page>());
        }

        private static void LayoutPage(Page page, Rectangle bounds)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    var bar = NavigationPage.GetHasNavigationBar(navigation.CurrentPage) ? ActionBar : 0;
                    LayoutPage(navigation.CurrentPage, new Rectangle(bounds.X, bounds.Y + bar, bounds.Width, bounds.Height - bar));
                    break;
                case CarouselPage carousel:
                    LayoutPage(carousel.CurrentPage, bounds);
                    break;
                case FlyoutPage flyout:
                    LayoutPage(flyout.Detail, bounds);
                    if (flyout.IsPresented)
                    {
                        LayoutPage(flyout.Flyout, new Rectangle(0, StatusBar, FlyoutWidth, Height - StatusBar));
                    }

                    break;
                default:
                    page?.Layout(bounds);
                    break;
            }
        }

        private static void Render(Element element)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                {
                    return;
                }

                var rendererType = Registrar.Registered.GetHandlerType(visual.GetType());
                if (rendererType != null && typeof(IVisualElementRenderer).IsAssignableFrom(rendererType))
                {
                    if (!Renderers.TryGetValue(visual, out var renderer))
                    {
                        renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType, Forms.Context);
                        renderer.SetElement(visual);
                        Renderers.Add(visual, renderer);
                    }

                    Place(renderer.View, visual.Bounds);
                }
            }

            if (!(element is Page) || element is ContentPage)
            {
                foreach (var child in ChildrenOf(element).ToList())
                {
                    Render(child);
                }
            }
        }

        /// <summary>
        /// Lays the native view out in pixels in its parent and draws it when it asked to be.
        /// </summary>
        private static void Place(Android.Views.View view, Rectangle bounds)
        {
            var d = Phone.Density;
            var width = (int)Math.Round(bounds.Width * d);
            var height = (int)Math.Round(bounds.Height * d);
            view.Measure(width, height);
            var left = (int)Math.Round(bounds.X * d);
            var top = (int)Math.Round(bounds.Y * d);
            if (left != view.Left || top != view.Top || width != view.Width || height != view.Height || !view.IsLaidOut)
            {
                view.Layout(left, top, left + width, top + height);
            }

            if (view.IsDirty && !view.WillNotDraw)
            {
                view.IsDirty = false;
                view.Draw(new Canvas());
            }
        }
    }
}
