/*
 * A page variant that supplies CalbetoAssemblyFileName1 through the factory override and calls the
 * inherited parentChangeSourceOrDir once after the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using GalsaVan.LongStorage;
using GalsaVan.Calbeto;
using GalsaVan.Shared;

namespace GalsaVan.Pages;

	public partial class CreateNewOccurrenceVersionFormat1 : CreateNewOccurrenceVersionFormat0
	{
		protected override CalbetoAssemblyFileNameAbstract GetRealAssemblyFileNameClass() => new CalbetoAssemblyFileName1();

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			// Guarded by firstRender so later re-renders skip the call.
			if (firstRender) {
				parentChangeSourceOrDir();
			}
		}
	}
