/// <summary>
/// An empty class: it declares only a constructor that does nothing.
/// </summary>
public class TaskData {
		public TaskData () {
		}
}
