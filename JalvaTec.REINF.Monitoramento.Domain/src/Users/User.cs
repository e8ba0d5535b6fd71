namespace JalvaTec.REINF.Monitoramento.Domain.Users
{
    public class User : Entity
    {
        public string Name { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Hash of the password (GenerateHash), never the text.
        /// </summary>
        public string Password { get; set; }
        public bool Active { get; set; }
    }
}
