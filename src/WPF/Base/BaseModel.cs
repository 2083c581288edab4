/*
 * Base for screen models: raises property-change notifications, shows a loading message while work
 * runs on a background task, and drops every change subscriber when disposed.
 */
using Serilog;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Plugin.SailPlay.App.Wpf.Base
{
    public abstract class BaseModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by ViewModel.Attach, which ties the model to its window.
        /// </summary>
        public ViewModel ViewModel { get; set; }

        private string _loadingMessage;
        public string LoadingMessage
        {
            get => _loadingMessage;
            // Private, so only RunLoadingOperation and ClearLoadingMessage change the message,
            // each raising PropertyChanged.
            private set
            {
                _loadingMessage = value;
                OnPropertyChanged(nameof(LoadingMessage));
            }
        }

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Runs the operation on a background task and shows the loading message until it ends.</summary>
        protected void RunLoadingOperation(Action operation)
        {
            LoadingMessage = "Загрузка...";
            // The task is not awaited, so the caller returns at once; finally clears the message
            // whether the operation ends or throws, and an exception is only logged through
            // Serilog's static Log, never rethrown.
            Task.Run(() =>
            {
                try
                {
                    operation();
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                }
                finally
                {
                    ClearLoadingMessage();
                }
            });
        }

        protected void ClearLoadingMessage() => LoadingMessage = null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nulling the event detaches every handler at once, so a closed window's bindings stop
            // hearing from its model.
            if (disposing)
                PropertyChanged = null;
        }
    }
}
