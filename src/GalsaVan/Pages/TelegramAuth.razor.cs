using Blazorise;
using Microsoft.AspNetCore.Components;
using GalsaVan.MyTelegram;
using static System.Net.WebRequestMethods;

namespace GalsaVan.Pages
{
	/// <summary>
	/// Page reachable at /telegram_auth. Its single button starts Auth.login on the click, with
	/// nothing else on the page changing.
	/// </summary>
	[Route("/telegram_auth")]
	public class TelegramAuth : ComponentBase
	{
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
		{
			__builder.AddMarkupContent(0, "<h3>TelegramAuth</h3>\n");
			__builder.OpenComponent<Blazorise.Button>(1);
			__builder.AddComponentParameter(2, "class", "button-29");
			__builder.AddComponentParameter(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, new Action(login)));
			__builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
			{
				__builder2.AddContent(5, "auth");
			}));
			__builder.CloseComponent();
		}
		void login()
		{
			Auth.login();
		}


	}
}
