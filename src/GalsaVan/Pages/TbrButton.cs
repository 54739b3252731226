/*
 * Declares an empty Blazor component that adds nothing to ComponentBase.
 */
using Microsoft.AspNetCore.Components;

namespace GalsaVan.Pages
{
	public class TbrButton : ComponentBase
	{
	}
}
