/*
 * Declares an empty Blazor component with no markup, state or behaviour.
 */
using Microsoft.AspNetCore.Components.Web;

using Microsoft.AspNetCore.Components;
using GalsaVan.InventorWorker;

namespace GalsaVan.Pages;

public class TreeView2 : ComponentBase
{
	
}
