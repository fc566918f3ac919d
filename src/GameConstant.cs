/// <summary>
/// Score constants and the minimum scores that earn grade S, A or B.
/// </summary>
public class GameConstant
{
    public const float SCORE_BEST = 1f;
    public const float SCORE_NORMAL = 0.85f;

    public const float GRADE_S = 0.95f;
    public const float GRADE_A = 0.8f;
    public const float GRADE_B = 0.6f;
}
