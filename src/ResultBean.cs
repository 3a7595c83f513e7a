/// <summary>
/// REST reply: code 200 means data is valid.
/// </summary>
public class ResultBean<T>
{
    public int code;
    public T data;
}
