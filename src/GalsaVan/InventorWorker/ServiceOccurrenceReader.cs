using Inventor;
using QRCoder;
using GalsaVan.Pages;
using static GalsaVan.InventorWorker.ComponentOccurrencesEnumerator;



//Процесс получение данных 

namespace GalsaVan.InventorWorker
{
	/// <summary>
	/// Tracks whether the active assembly document can be read and holds the last read tree; all
	/// state is static and shared by every screen.
	/// </summary>
	public class ServiceOccurrenceReader
	{
		public static Status status { get; set; } = Status.UNINIT;

		public enum Status : byte
		{
			/// <summary>
			/// не инициализирован или не был проведён первоначальный ни один осмотр
			/// </summary>
			UNINIT, 
			/// <summary>
			/// Документ не был открыт
			/// </summary>
			/// Документ выгружен - некуда подключаться
			DISCONNECTED_TO_INVENTOR, 
			/// <summary>
			/// Документ был открыт, мы к нему подключились
			/// </summary>
			CONNECTED_TO_INVENTOR,   
			/// <summary>
			/// Производится считывание текущего документа активной сборки (или детали).
			/// </summary>
			READING_FROM_INVENTOR
		}

		public static List<AssemblyInfoNode> lastAssemblyOccurrences { get; set; } = null;

		/// <summary>
		/// Holds a human-readable reason while reading is impossible or in progress; null after a
		/// successful read.
		/// </summary>
		public static readonly SuperVar2<string> lastWhyNotReadOccurrences = new();

		public static InventorWorkerr worker = new InventorWorkerr();

		private static double uptimeStart = 0d;

		private static ComponentOccurrencesPerebor recurOcur;

		public static event EventHandler eventChange;
        public static void setup()
        {
			// Called once on subscription so the status leaves UNINIT without waiting for the
			// first document change.
			LiveData.activeAssemblyDocument.eventChange += ActiveAssemblyDocument_eventChange;
			ActiveAssemblyDocument_eventChange(null, null);
        }

		/// <summary>
		/// Returns null only when a read may start; otherwise the reason to show, checking the
		/// application connection before the status.
		/// </summary>
		public static string whyCanNotDoRead()
		{
			if (!LiveData.inventorApplicationConnected.Value)
				return "не запущено приложение Autodesk.Inventor(2024)";
			switch (status)
			{
				case Status.DISCONNECTED_TO_INVENTOR:
					return "нет подключения к открытому документу в инвенторе";
				case Status.CONNECTED_TO_INVENTOR:
					return null;
				case Status.READING_FROM_INVENTOR:
					return "идёт чтение из инвентора";
				default:
					return "не инициализировано";
			}
		}

		public static bool isCanRead()
		{
			return status == Status.CONNECTED_TO_INVENTOR;
		}

		

		private static void setStatus(Status status)
		{
			ServiceOccurrenceReader.status = status;
			runEventChange();
		}

		

		public delegate void TraverseDelegate(AssemblyInfoNode assemblyInfoNode);
		
		/// <summary>
		/// Пройтись двигаясь по сборкам (по компонентам сборок) от текущего документа вглубь. Обязательно документ должен уже быть отсканирован.
		/// </summary>
		/// <param name="action"></param>
		public static void  Traverse(Action<AssemblyInfoNode> action)
		{
			// Requires a finished read; lastAssemblyOccurrences is null before that and after
			// clear().
			AssemblyInfoNode.TraverseListRecursiveBackward(lastAssemblyOccurrences,(AssemblyInfoNode node) => action.Invoke(node));
		}
		

		private static void ActiveAssemblyDocument_eventChange(object sender, SuperVar2Readonly<AssemblyDocument>.PropertyChangedEventArgs2 e)
		{
			

			// While reading, a document change does not alter the status.
			if(status == Status.READING_FROM_INVENTOR)
			{
				if (LiveData.activeAssemblyDocument.Value == null)
				{
				}
			}else if(status == Status.DISCONNECTED_TO_INVENTOR)
			{
				if (LiveData.activeAssemblyDocument.Value != null)
				{
					setStatus( Status.CONNECTED_TO_INVENTOR );
				}
			}else if (status == Status.CONNECTED_TO_INVENTOR)
			{
				if (LiveData.activeAssemblyDocument.Value == null)
				{
					setStatus(Status.DISCONNECTED_TO_INVENTOR);
				}
			}
			else
			{
				// The first event after UNINIT takes the status from the document open now.
				status = LiveData.activeAssemblyDocument.Value != null ? Status.CONNECTED_TO_INVENTOR : Status.DISCONNECTED_TO_INVENTOR;
			}
			runEventChange();
		}

		private static void runEventChange()
		{
			eventChange?.Invoke(null, new EventArgs());
		}

        public static void clear()
		{
			lastAssemblyOccurrences = null;
        }

        public void removeNodes(List<AssemblyInfoNode> nodesForDelete)
		{
		}

		/// <summary>
		/// Seconds since the latest readOccurrences started, e.g. start at 100.0 and now 103.5
		/// gives 3.5.
		/// </summary>
		public static double getTimeoutWorkingSeconds()
		{
			return TbrTimestamp.GetUtcNowSeconds() - uptimeStart;
		}

		public static async Task readOccurrences(CancellationToken cancellationToken, bool updateLiveData = true)
		{
			var reading = false;
			try
			{
				// A read already running keeps its tree and counters.
				if(ServiceOccurrenceReader.status == Status.READING_FROM_INVENTOR)
				{
					lastWhyNotReadOccurrences.Value = "Уже идёт другое считывание.";
					return;
				}
				// The previous tree is dropped before the other checks, so a refused or failed read
				// leaves no stale result.
				ServiceOccurrenceReader.clear();
				worker.enumeratedMax = 0;
				worker.enumeratedNow = 0;
				uptimeStart = TbrTimestamp.GetUtcNowSeconds();

			lastWhyNotReadOccurrences.Value = "Начинаем считывание сборок";

				// А здесь документ нам нужен:
				if (LiveData.activeAssemblyDocument.get() == null || ServiceOccurrenceReader.status == Status.DISCONNECTED_TO_INVENTOR)
				{
					lastWhyNotReadOccurrences.Value = "Не удаётся подключиться к открытому документу Инвентор.";
					ServiceOccurrenceReader.lastAssemblyOccurrences = null;
					return;
				}
				if (ServiceOccurrenceReader.status != ServiceOccurrenceReader.Status.CONNECTED_TO_INVENTOR)
				{
					lastWhyNotReadOccurrences.Value = "Неправильный статус: " + ServiceOccurrenceReader.status.ToString();

					ServiceOccurrenceReader.lastAssemblyOccurrences = null;
					return;
				}

				reading = true;
				setStatus(Status.READING_FROM_INVENTOR);
				recurOcur = new ComponentOccurrencesPerebor(cancellationToken);
				recurOcur.flagReadSuppressed = true;
				recurOcur.flagReadFullFileName = true;
				recurOcur.flagReadEnabled = true;
				recurOcur.callbackForEach = (AssemblyInfoNode ain) =>
				{
				};
				
				var document = LiveData.activeAssemblyDocument.Value;
				var result = await recurOcur.startList(document.ComponentDefinition.Occurrences);
				

				// Wraps the top-level occurrences in one root named after the document, so the
				// stored list always has exactly one element.
				var root = new AssemblyInfoNode();
				root.Name = document.DisplayName;
				root.FullFileName = document.FullFileName;
				foreach(var a in result)
				{
					root.addChildren(a);
				}
				// With updateLiveData false the tree is built and discarded, and
				// lastAssemblyOccurrences stays null from clear().
				if (updateLiveData)
				{
					ServiceOccurrenceReader.lastAssemblyOccurrences = new List<AssemblyInfoNode> { root };
				}

				lastWhyNotReadOccurrences.Value = null;
			}
			catch (AggregateException)
			{
				// Cancellation and aggregated failures clear the result and are rethrown to the
				// caller.
				ServiceOccurrenceReader.clear();
				throw;
			}
			catch (OperationCanceledException)
			{
				ServiceOccurrenceReader.clear();
				throw;
			}
			finally
			{
				// The document may have changed while reading, which the status did not follow.
				if (reading)
					setStatus(LiveData.activeAssemblyDocument.Value != null ? Status.CONNECTED_TO_INVENTOR : Status.DISCONNECTED_TO_INVENTOR);
			}
		}

		public static string readProgress()
		{
			// Progress text such as "Считано 3/10 сборок" also replaces the reason shown to other
			// screens.
			lastWhyNotReadOccurrences.Value = "Считано " + ServiceOccurrenceReader.worker.enumeratedNow.ToString() + "/" + ServiceOccurrenceReader.worker.enumeratedMax.ToString() + " сборок";
			return "now = "+ServiceOccurrenceReader.worker.enumeratedNow.ToString()+"; max=" + ServiceOccurrenceReader.worker.enumeratedMax.ToString();
		}
	}
}
