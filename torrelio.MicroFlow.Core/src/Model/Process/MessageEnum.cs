/*
 * Names the outcome code sent back in MicroFlowMessageReturn.MessageCode.
 */
namespace torrelio.MicroFlow.Model.Process
{
    public enum MessageEnum
    {
        Sucesso,
        Exception
    }
}
