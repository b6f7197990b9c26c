using System;
using Belvevel.Interfaces;
using Belvevel.Ops;
using Belvevel.Ops.AppLayout.Controls;
using Belvevel.Ops.Interfaces;
using Platform;
using SignIn;
using Stripe;
using Stripe.StandIn;
using Xamarin.Forms;

namespace Belvevel.Ops.Host
{
    /// <summary>
    /// The app's head, as a phone project would be: starts the platform, registers the platform
    /// services the app calls, points the app at its server and creates the app.
    /// </summary>
    public static class Head
    {
        public static TextScreen Start(string webApiBaseUrl, string runtimePlatform)
        {
            TextPlatform.Init(runtimePlatform);
            DependencyService.Register<IAuthenticator, SocialAccountSignIn>();
            DependencyService.Register<IAppleSignInService, SocialAccountSignIn>();
            StripeConfiguration.StripeClient = new StripeStandIn();
            Settings.WebApiBaseUrl = webApiBaseUrl.EndsWith("/") ? webApiBaseUrl : webApiBaseUrl + "/";
            TextScreen.EmbeddedPage = view => (view as TemplateHostView)?.Template;
            return new TextScreen(() => new App());
        }
    }
}
