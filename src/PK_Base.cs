/// <summary>
/// Response packet shapes: a shared result code and message, extended per request.
/// </summary>
public class PK_Base
{
    public int code;
    public string msg;
}

public class PK_CreateAccount : PK_Base
{
    public string account_id;
}

public class PK_CreateUsers : PK_Base
{
}
