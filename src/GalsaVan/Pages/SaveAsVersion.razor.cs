/*
 * Routable page at /SaveAsVersion with no markup or logic of its own.
 */
using Microsoft.AspNetCore.Components;

namespace GalsaVan.Pages
{
    [Route("/SaveAsVersion")]
    public class SaveAsVersion : ComponentBase
    {

    }
}
