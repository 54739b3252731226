/*
 * Page at /restApiList showing a heading and a list with a single link to the sendOpenedAssembles
 * endpoint.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalsaVan.Pages;

[Route("/restApiList")]
public class RestApiList : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<h3>restApiList</h3>\n\n");
		builder.AddMarkupContent(1, "<li><a href=\"/restApiList/sendOpenedAssembles\">sendOpenedAssembles</a></li>");
	}
}
