using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween {
    /// <summary>
    /// How the animation will be played, if it all.
    /// </summary>
    public enum EnableCondition {
        DoNothing,
        EnableThenPlay,
    }

    /// <summary>
    /// What will happen when the tween completes.
    /// </summary>
    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// Direction to animate the tween in.
    /// </summary>
    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

namespace EvleVio {
    public enum RequestType {
        AppGetParameters,
        UserInfoByIMEI,

        UserInfo,
        UserLogin,
        UserLogout,
        UserRegister,
        UserEdit,
        UserPassForgot,

        BillingExpendCoins,
        BillingBuyCoins,
        BillingBuyCoins_PagSeguro

    }

    public enum BillingItem { 
        PULAMACACO, 
        BANCOIMOBILIARIO, 
        CILADA, 
        AUTORAMA, 
        JOGODAVIDA, 
        CAIXAENCAIXA,
        NONE
    }
}
