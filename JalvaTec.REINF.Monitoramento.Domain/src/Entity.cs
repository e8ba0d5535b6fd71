namespace JalvaTec.REINF.Monitoramento.Domain
{
    /// <summary>
    /// Base of the persisted entities: the numeric key.
    /// </summary>
    public abstract class Entity
    {
        public long Id { get; set; }
    }
}
