public class UserInfo
{
    public int currentStageIndex;
}
