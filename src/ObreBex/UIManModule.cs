/*
 * A generic view-model module that owns one data object of type T, created with the module, and
 * exposes it both typed and as object.
 */
using ObreBex.MVVM;


namespace ObreBex
{
	public class UIManModule<T> : ViewModelBehaviour, IModule where T: new()
	{
		private T _dataInstance = new T();
		
		[UIManProperty]
		public virtual T DataInstance
		{
			get { return this._dataInstance; }
			set
			{
				this._dataInstance = value;
				// Each assignment notifies bound views of the new model.
				this.NotifyModelChange(this.DataInstance);
			}
		}

		public object OriginalData
		{
			get { return this.DataInstance; }
			// A value that is not a T throws InvalidCastException here.
			set { this.DataInstance = (T)value; }
		}

		public ViewModelBehaviour VM
		{
			get { return this; }
		}
	}
}
