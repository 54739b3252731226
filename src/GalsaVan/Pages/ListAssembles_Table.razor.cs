/*
 * Component that renders only a static heading; it has no route attribute, so no URL reaches it
 * directly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalsaVan.Pages;

public class ListAssembles_Table : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<h3>ListAssembles_Table</h3>");
	}
}
