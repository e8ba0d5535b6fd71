/*
 * Entry point of the attachment chain; constructing it builds the whole fixed sequence of image,
 * text, then base64 document handlers.
 */
using torrelio.MicroFlow.Model.Process;
using System.Net.Mail;

namespace torrelio.MicroFlow.Component.EmailSender.ArchivesChains
{
    public class ChainStarter : ArchiveChain
    {
        public ChainStarter()
        {
            this.sucessor = new ImageChain();
        }

        public override Attachment AttachmentProcess(BagParameter bagParameter)
        {
            return sucessor.AttachmentProcess(bagParameter);
        }

    }
}
