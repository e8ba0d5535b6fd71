using System;

namespace torrelio.MicroFlow.Model.Util
{
    /// <summary>
    /// Base dos VOs customizados.
    /// </summary>
    [Serializable]
    public abstract class CustomClonable
    {
    }
}
