namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Groups the client list as the contacts lists are grouped: under the first letter of each
    /// client's name, in the order the server sorted the clients in.
    /// </summary>
    public class ClientsListViewBehavior : ContactsListViewBehavior
    {
    }
}
