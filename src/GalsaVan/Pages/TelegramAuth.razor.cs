/*
 * Page with a heading and one button; clicking the button calls Auth.login through a Blazor event
 * callback, which re-renders the page after the handler returns.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using GalsaVan.MyTelegram;
using static System.Net.WebRequestMethods;

namespace GalsaVan.Pages
{
	[Route("/telegram_auth")]
	public class TelegramAuth : ComponentBase
	{
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.AddMarkupContent(0, "<h3>TelegramAuth</h3>\n");
			builder.OpenComponent<Blazorise.Button>(1);
			builder.AddComponentParameter(2, "class", "button-29");
			builder.AddComponentParameter(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, login));
			builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((buttonBuilder) =>
			{
				buttonBuilder.AddContent(5, "auth");
			}));
			builder.CloseComponent();
		}
		/// <summary>
		/// Handler bound to the button; it only forwards to Auth.login.
		/// </summary>
		void login()
		{
			Auth.login();
		}


	}
}
