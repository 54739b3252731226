/*
 * Declares an internal class that has no members and no behavior.
 */
using Blazorise;
using Microsoft.Extensions.Options;
using GalsaVan.InventorWorker;
using System.Collections.Concurrent;

namespace GalsaVan.InventorWorker
{
	internal class TreeViewDataStorage
	{
	}
}
