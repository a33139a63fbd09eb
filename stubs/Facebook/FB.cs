// Stand-in for the Facebook SDK's FB class and FBResult: whether the SDK is initialised, and the
// result of a Facebook call (Error is null on success).
public class FB
{
    public static bool IsInitialized;
}

public class FBResult
{
    string error;

    internal FBResult(string error)
    {
        this.error = error;
    }

    public string Error
    {
        get { return error; }
    }
}
