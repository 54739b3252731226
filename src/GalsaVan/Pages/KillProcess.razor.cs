/*
 * Page at /KillProcess that renders only a static heading and has no other behavior.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalsaVan.Pages;

[Route("/KillProcess")]
public class KillProcess : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<h3>KillProcess</h3>");
	}
}
