/*
 * Base link of a chain that turns a named parameter into a mail attachment.
 */
using torrelio.MicroFlow.Model.Process;
using System.Net.Mail;

namespace torrelio.MicroFlow.Component.EmailSender.ArchivesChains
{
    public abstract class ArchiveChain
    {
        protected ArchiveChain sucessor;
        public abstract Attachment AttachmentProcess(BagParameter bagParameter);
    }
}
