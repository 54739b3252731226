/*
 * Renders only a fixed heading with the component's name; it takes no parameters and holds no
 * state.
 */
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Components;
using GalsaVan.InventorWorker;
using System.Drawing.Text;
using static System.Net.Mime.MediaTypeNames;
using static System.Windows.Forms.AxHost;

namespace GalsaVan.Pages
{
	public class TbrTreeView : ComponentBase
	{

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.AddMarkupContent(0, "<h3>TbrTreeView</h3>");
		}
	}
}
