namespace AppService.Core
{
    public interface IExecuteWithObject
    {
        /// <summary>
        /// Gets the command's target.
        /// </summary>
        object Target { get; }

        /// <summary>
        /// Executes with an untyped parameter; MarkForDeletion flags the entry for removal.
        /// </summary>
        void ExecuteWithObject(object parameter);

        void MarkForDeletion();
    }
}
