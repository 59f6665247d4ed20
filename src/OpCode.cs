/// <summary>
/// Codes shared with the server. Job codes run from 100 to 115, result codes from -1 to 16, and
/// member block is 1000. The ERROR_ job codes reuse the same values as the JOB_ codes.
/// </summary>
public static class OpCode
{

    /// <summary>
    /// 로그인 요청
    /// </summary>
    public const int JOB_LOGIN = 100;
    /// <summary>
    /// 플레이어 기본정보 업데이트
    /// </summary>
    public const int JOB_USER_INFO_UPDATE = 101;
    /// <summary>
    /// 쥬얼 타입 업데이트
    /// </summary>
    public const int JOB_TYPE_UPDATE = 102;
    /// <summary>
    /// 쥬얼 타입 조회
    /// </summary>
    public const int JOB_TYPE_GET = 103;
    /// <summary>
    /// 카드 추가
    /// </summary>
    public const int JOB_CARD_ADD = 104;
    /// <summary>
    /// 이용자 카드 정보 조회
    /// </summary>
    public const int JOB_CARD_LIST_GET = 105;
    /// <summary>
    /// 친구 리스트 조회
    /// </summary>
    public const int JOB_FRIEND_LIST_GET = 106;
    /// <summary>
    /// 카드 그룹 정보 업데이트
    /// </summary>
    public const int JOB_CARD_GROUP_UPDATE = 107;
    /// <summary>
    /// JSON 파일 업데이트
    /// </summary>
    public const int JOB_JSON_AREA_UPDATE = 108;
    /// <summary>
    /// 이용자 카드 정보 업데이트
    /// </summary>
    public const int JOB_CARD_UPDATE = 109;
    /// <summary>
    /// 배틀 결과 정보 저장
    /// </summary>
    public const int JOB_BATTLE_RESULT_SEND = 110;
    /// <summary>
    /// 배틀 히스토리 정보 조회
    /// </summary>
    public const int JOB_BATTLE_HISTORY_LIST = 111;
    /// <summary>
    /// 스텟 포인트 정보 조회
    /// </summary>
    public const int JOB_STAT_POINT_GET = 112;
    /// <summary>
    /// 스텟 포인트 정보 업데이트
    /// </summary>
    public const int JOB_STAT_POINT_SET = 113;
    /// <summary>
    /// 퍼즐 사용정보 업데이트
    /// </summary>
    public const int JOB_JSON_PUZZLE_UPDATE = 114;

    /// <summary>
    /// This is paired with ERROR_CARD_DELETE, which has the same value, 115.
    /// </summary>
    public const int JOB_CARD_DELETE = 115;//CARD DELETE

    /// <summary>
    /// 유저정보 없음
    /// </summary>
    public const int USER_DATA_NOT_EXIST = -1;
    /// <summary>
    /// 일반 오류
    /// </summary>
    public const int ERROR_GENERAL = 0;
    /// <summary>
    /// 성공
    /// </summary>
    public const int SUCCESS = 1;
    /// <summary>
    /// 쿼리 오류
    /// </summary>
    public const int ERROR_SQL = 2;
    /// <summary>
    /// 작업 수행 오류
    /// </summary>
    public const int ERROR_JOB = 3;
    /// <summary>
    /// DB connection 오류
    /// </summary>
    public const int ERROR_DB_CONN = 4;
    /// <summary>
    /// 파라메터 오류
    /// </summary>
    public const int ERROR_PARAM = 5;
    /// <summary>
    /// JSON Parse 오류
    /// </summary>
    public const int ERROR_JSON_PARSE = 6;
    /// <summary>
    /// Token 생성 오류(조회 시 Token 갱신)
    /// </summary>
    public const int ERROR_TOKEN_SETTING = 7;
    /// <summary>
    /// 유저ID 오류
    /// </summary>
    public const int ERROR_INVALID_UID = 8;
    /// <summary>
    /// Token 오류(인증 실패)
    /// </summary>
    public const int ERROR_TOKEN_MISMATCH = 9;
    /// <summary>
    /// Token 만료
    /// </summary>
    public const int ERROR_TOKEN_EXPIRED = 10;
    /// <summary>
    /// Token 갱신 불가(조회 시 Token 갱신 오류)
    /// </summary>
    public const int ERROR_TOKEN_NOT_CHANGED = 11;
    /// <summary>
    /// 클라이언트 API 버전 하한 제한
    /// </summary>
    public const int ERROR_VERSION_LIMIT = 12;
    /// <summary>
    /// 토큰 정보 없음(유저 정보 누락)
    /// </summary>
    public const int ERROR_INVALID_TOKEN = 13;
    /// <summary>
    /// 유효하지 않은 클라이언트 버전 정보
    /// </summary>
    public const int ERROR_INVALID_VERSION = 14;
    /// <summary>
    /// 예외 발생
    /// </summary>
    public const int ERROR_EXCEPTION = 15;
    /// <summary>
    /// 유효하지 않은 플랫폼
    /// </summary>
    public const int ERROR_INVALID_MARKET = 16;


    /// <summary>
    /// 로그인 오류
    /// </summary>
    public const int ERROR_LOGIN = 100;
    /// <summary>
    /// 플레이어 기본정보 업데이트 오류
    /// </summary>
    public const int ERROR_USER_INFO_UPDATE = 101;
    /// <summary>
    /// 쥬얼 타입 업데이트 오류
    /// </summary>
    public const int ERROR_TYPE_UPDATE = 102;
    /// <summary>
    /// 쥬얼 타입 조회 오류
    /// </summary>
    public const int ERROR_TYPE_GET = 103;
    /// <summary>
    /// 카드 추가 오류
    /// </summary>
    public const int ERROR_CARD_ADD = 104;
    /// <summary>
    /// 이용자 카드 정보 조회 오류
    /// </summary>
    public const int ERROR_CARD_LIST_GET = 105;
    /// <summary>
    /// 친구 리스트 조회
    /// </summary>
    public const int ERROR_FRIEND_LIST_GET = 106;
    /// <summary>
    /// 카드 그룹 정보 업데이트
    /// </summary>
    public const int ERROR_CARD_GROUP_UPDATE = 107;
    /// <summary>
    /// JSON 파일 업데이트
    /// </summary>
    public const int ERROR_JSON_AREA_UPDATE = 108;
    /// <summary>
    /// 이용자 카드 정보 업데이트
    /// </summary>
    public const int ERROR_CARD_UPDATE = 109;
    /// <summary>
    /// 배틀 결과 정보 저장
    /// </summary>
    public const int ERROR_BATTLE_RESULT_SEND = 110;
    /// <summary>
    /// 배틀 히스토리 정보 조회
    /// </summary>
    public const int ERROR_BATTLE_HISTORY_LIST = 111;
    /// <summary>
    /// 스텟 포인트 정보 조회
    /// </summary>
    public const int ERROR_STAT_POINT_GET = 112;
    /// <summary>
    /// 스텟 포인트 정보 업데이트
    /// </summary>
    public const int ERROR_STAT_POINT_SET = 113;
    /// <summary>
    /// 퍼즐 사용정보 업데이트
    /// </summary>
    public const int ERROR_JSON_PUZZLE_UPDATE = 114;

    public const int ERROR_CARD_DELETE = 115;//CARD DELETE

    /// <summary>
    /// 멤버 차단
    /// </summary>
    public const int ERROR_MEMBER_BLOCK = 1000;



    /// <summary>
    /// Maps a server result code to its constant name for logging. Any code without a case returns
    /// string.Empty.
    /// </summary>
    public static string getResultMessage(int jobCode)
    {
        string result = string.Empty;

        switch (jobCode)
        {
            // -1 is the only negative code.
            case USER_DATA_NOT_EXIST:
                result = "USER_DATA_NOT_EXIST";
                break;

            // 0 is a general failure and 1 is success. Do not treat nonzero as success.
            case ERROR_GENERAL:
                result = "ERROR_GENERAL";
                break;

            case SUCCESS:
                result = "SUCCESS";
                break;

            case ERROR_SQL:
                result = "ERROR_SQL";
                break;

            case ERROR_JOB:
                result = "ERROR_JOB";
                break;

            case ERROR_DB_CONN:
                result = "ERROR_DB_CONN";
                break;

            case ERROR_PARAM:
                result = "ERROR_PARAM";
                break;

            case ERROR_JSON_PARSE:
                result = "ERROR_JSON_PARSE";
                break;

            case ERROR_TOKEN_SETTING:
                result = "ERROR_TOKEN_SETTING";
                break;

            case ERROR_INVALID_UID:
                result = "ERROR_INVALID_UID";
                break;

            case ERROR_TOKEN_MISMATCH:
                result = "ERROR_TOKEN_MISMATCH";
                break;

            case ERROR_TOKEN_EXPIRED:
                result = "ERROR_TOKEN_EXPIRED";
                break;

            case ERROR_TOKEN_NOT_CHANGED:
                result = "ERROR_TOKEN_NOT_CHANGED";
                break;

            case ERROR_VERSION_LIMIT:
                result = "ERROR_VERSION_LIMIT";
                break;

            case ERROR_INVALID_TOKEN:
                result = "ERROR_INVALID_TOKEN";
                break;

            case ERROR_INVALID_VERSION:
                result = "ERROR_INVALID_VERSION";
                break;

            case ERROR_EXCEPTION:
                result = "ERROR_EXCEPTION";
                break;

            case ERROR_INVALID_MARKET:
                result = "ERROR_INVALID_MARKET";
                break;
            // These cases use the JOB_ names because the ERROR_ constants share their values, and
            // C# rejects duplicate case labels. The returned text is the ERROR_ name, so 104 gives
            // "ERROR_CARD_ADD".
            case JOB_LOGIN:
                result = "ERROR_LOGIN";
                break;


            case JOB_USER_INFO_UPDATE:
                result = "ERROR_USER_INFO_UPDATE";
                break;


            case JOB_TYPE_UPDATE:
                result = "ERROR_TYPE_UPDATE";
                break;


            case JOB_TYPE_GET:
                result = "ERROR_TYPE_GET";
                break;


            case JOB_CARD_ADD:
                result = "ERROR_CARD_ADD";
                break;


            case JOB_CARD_LIST_GET:
                result = "ERROR_CARD_LIST_GET";
                break;


            case JOB_FRIEND_LIST_GET:
                result = "ERROR_FRIEND_LIST_GET";
                break;


            case JOB_CARD_GROUP_UPDATE:
                result = "ERROR_CARD_GROUP_UPDATE";
                break;


            case JOB_JSON_AREA_UPDATE:
                result = "ERROR_JSON_AREA_UPDATE";
                break;


            case JOB_CARD_UPDATE:
                result = "ERROR_CARD_UPDATE";
                break;


            case JOB_BATTLE_RESULT_SEND:
                result = "ERROR_BATTLE_RESULT_SEND";
                break;


            case JOB_BATTLE_HISTORY_LIST:
                result = "ERROR_BATTLE_HISTORY_LIST";
                break;


            case JOB_STAT_POINT_GET:
                result = "ERROR_STAT_POINT_GET";
                break;


            case JOB_STAT_POINT_SET:
                result = "ERROR_STAT_POINT_SET";
                break;


            case JOB_JSON_PUZZLE_UPDATE:
                result = "ERROR_JSON_PUZZLE_UPDATE";
                break;


            case JOB_CARD_DELETE:
                result = "ERROR_CARD_DELETE";
                break;


            // 1000 sits outside both ranges, so it cannot collide with a job code.
            case ERROR_MEMBER_BLOCK:
                result = "ERROR_MEMBER_BLOCK";
                break;

            // Values such as 17 or 999 fall through and return an empty string.
            default:
                break;
        }

        return result;
    }
}
