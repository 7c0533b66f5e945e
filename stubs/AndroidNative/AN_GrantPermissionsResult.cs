// Stand-in for Stan's Assets' AN_GrantPermissionsResult: the answer to a permissions request.
// It succeeds when every requested permission was granted; Error then is null, else it says which
// permissions were denied.
public class AN_GrantPermissionsResult
{
    public string Error { get; private set; }

    public bool IsSucceeded
    {
        get { return Error == null; }
    }

    public bool IsFailed
    {
        get { return Error != null; }
    }

    public AN_GrantPermissionsResult(string error)
    {
        Error = error;
    }
}
