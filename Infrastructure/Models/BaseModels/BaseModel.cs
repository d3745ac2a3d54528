using ReactiveUI;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged through ReactiveUI.
    /// </summary>
    public abstract class BaseModel : ReactiveObject
    {
    }
}
