using System;
using System.Text;
using System.Threading.Tasks;
using static GalsaVan.GrpcNamespace.MyGrpcClient;
using GrpcServiceCalbetoInventor;
using GalsaVan.InventorWorker;
using System.Text.Json;


namespace GalsaVan.GrpcNamespace
{
    public class ListAssemblesRead
    {
        public static ListAssemblesReadResponse? LastResponse = null;

        /// <summary>
        /// LastResponse is cleared first, so after a failed call it stays null.
        /// </summary>
        public static async Task ReadFromServer(ulong id)
        {
            LastResponse = null;
            // Создаем запрос с нужным параметром
            var request = new ListAssemblesReadRequest { Id = id };

            try
            {
                LastResponse = await client.ListAssemblesReadFuncAsync(request);
            }
            catch (Exception e)
            {
                // Any failure, RPC errors included, is wrapped with the full text of the
                // exception.
                throw new Exception("Сервер GRPC не запущен: " + e);
            }
            // Cached occurrences are cleared before parsing, even if parsing then throws.
            ServiceOccurrenceReader.lastAssemblyOccurrences = null;
            // JsonScheme must be an object with a "listSelectedAssembles" array. GetProperty
            // throws when a key is missing, and names are case-sensitive: camelCase for the array,
            // PascalCase inside each item.
            using (JsonDocument document = JsonDocument.Parse(LastResponse.JsonScheme))
            {

                // Получаем корневой элемент JSON
                JsonElement root = document.RootElement;

                // Получаем массив ListSelectedAssembles
                JsonElement selectedAssembles = root.GetProperty("listSelectedAssembles");
                var nodes = new List<AssemblyInfoNode>();

                // Проходим по каждому элементу массива
                foreach (JsonElement assembly in selectedAssembles.EnumerateArray())
                {
                    // Создаем новый объект AssemblyInfoNode
                    AssemblyInfoNode node = new AssemblyInfoNode();

                    // Заполняем свойства объекта из JSON
                    node.Name = assembly.GetProperty("Name").GetString();
                    node.FullFileName = assembly.GetProperty("FullFileName").GetString();
                    // A node's breadcrumbs follow from its parents and cannot be set, so this one is only checked.
                    assembly.GetProperty("IdBreadcrumbsNames").GetString();
                    nodes.Add(node);
                }
                ServiceOccurrenceReader.lastAssemblyOccurrences = nodes;
            }
        }
    }
}
