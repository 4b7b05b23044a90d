/*
 * Moves, and optionally rescales, a hierarchy of exSprite and exSpriteFont elements laid out for a
 * 1024×768 reference screen so that it fits the current Screen size. Start stores the root's
 * original position, adjusts the root, then GetChildrenRecursively visits every descendant. Each
 * one's reference position is rebuilt by adding local positions down from the root and is mapped
 * through AdjustElementPosition. CheckComponents rescales each visited node only when bAdjustScale
 * is set, and it runs before that node's position is computed, so the position formula sees the
 * new scale.
 */
using UnityEngine;


public class ResolutionController : MonoBehaviour 
{
    public const float fBaseWidth = 1024;
    public const float fBaseHeight = 768;

    private Vector3 v3OriginalPos;

    public bool bAdjustScale;

    private exSprite exBiggestSprite;
    private exSpriteFont exBiggestSpriteFont;

    /// <summary>
    /// Scales x and y by the screen-to-reference ratios and keeps z; for example (100, 50) at
    /// 2048×1536 becomes (200, 100).
    /// </summary>
    public static Vector3 OffsetToResolution(Vector3 pOffset, Vector2 pResolution)
    {
        Vector3 tmpOffset = new Vector3(pOffset.x * (pResolution.x / fBaseWidth), pOffset.y * (pResolution.y / fBaseHeight), pOffset.z);
        return tmpOffset;
    }

    public Vector3 AdjustElementPosition(Vector3 pElementPosition, exSprite pElementSprite)
    {
        float tmpWidthResize = Screen.width / fBaseWidth;
        float tmpHeightResize = Screen.height / fBaseHeight;

        Vector3 newPos;;

        // True when the screen is 4:3 or relatively wider. At 1920×1080, 1024/1920 ≈ 0.53 ≤
        // 768/1080 ≈ 0.71, so y is multiplied by 1.40625. x is multiplied by 1.875 and shifted by
        // a term from half the sprite width and the 0.46875 ratio gap; an element at x 0 stays at
        // 0.
        if((fBaseWidth / Screen.width) <= (fBaseHeight / Screen.height))
        {
            newPos = new Vector3(pElementPosition.x * tmpWidthResize + ((pElementSprite.width / 2) * (tmpWidthResize - tmpHeightResize) * ((pElementPosition.x - (pElementPosition.x / fBaseWidth * 2) * (pElementSprite.width * pElementSprite.scale.x))/fBaseWidth*2)), pElementPosition.y * tmpHeightResize, pElementPosition.z);
        }
        else
        {
            // For relatively taller screens x is scaled plainly, and y is scaled and then reduced
            // by a matching term from half the sprite height.
            newPos = new Vector3(pElementPosition.x * tmpWidthResize, pElementPosition.y * tmpHeightResize - (pElementSprite.height / 2) * (tmpWidthResize - tmpHeightResize) * ((pElementPosition.y / Screen.height) / 2) * ((pElementPosition.y - (pElementPosition.y / fBaseHeight * 2) * (pElementSprite.height * pElementSprite.scale.y))/fBaseHeight*2) , pElementPosition.z);
        }


        return newPos;
    }

    /// <summary>
    /// Uses the same formulas as the exSprite overload, with the font's boundingRect as the size.
    /// </summary>
    public Vector3 AdjustElementPosition(Vector3 pElementPosition, exSpriteFont pElementSpriteFont)
    {
        float tmpWidthResize = Screen.width / fBaseWidth;
        float tmpHeightResize = Screen.height / fBaseHeight;

        Vector3 newPos;;

        if((fBaseWidth / Screen.width) <= (fBaseHeight / Screen.height))
        {
            newPos = new Vector3(pElementPosition.x * tmpWidthResize + ((pElementSpriteFont.boundingRect.width / 2) * (tmpWidthResize - tmpHeightResize) * ((pElementPosition.x - (pElementPosition.x / fBaseWidth * 2) * (pElementSpriteFont.boundingRect.width * pElementSpriteFont.scale.x))/fBaseWidth*2)), pElementPosition.y * tmpHeightResize, pElementPosition.z);
        }
        else
        {
            newPos = new Vector3(pElementPosition.x * tmpWidthResize, pElementPosition.y * tmpHeightResize - (pElementSpriteFont.boundingRect.height / 2) * (tmpWidthResize - tmpHeightResize) * ((pElementPosition.y / Screen.height) / 2) * ((pElementPosition.y - (pElementPosition.y / fBaseHeight * 2) * (pElementSpriteFont.boundingRect.height * pElementSpriteFont.scale.y))/fBaseHeight*2) , pElementPosition.z);
        }

        return newPos;
    }

    /// <summary>
    /// pOriginalPos accumulates position only, so parent rotation and scale are ignored. A
    /// grandchild at local (10, 0) under a child at (20, 0) of a root at (0, 0) is mapped from (30,
    /// 0).
    /// </summary>
    protected void GetChildrenRecursively(Transform pTransform, Vector3 pOriginalPos)
    {
        int childCount = pTransform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            Transform childrenToScan = pTransform.GetChild(i);
            CheckComponents(childrenToScan.gameObject);
            if(childrenToScan.GetComponent<exSprite>())
            {
                // Sets the world position, so the child's localPosition read for the recursion
                // below already reflects this adjusted placement.
                childrenToScan.transform.position = AdjustElementPosition(pOriginalPos + childrenToScan.localPosition, childrenToScan.GetComponent<exSprite>());
            }
            else if(childrenToScan.GetComponent<exSpriteFont>())
            {
                childrenToScan.transform.position = AdjustElementPosition(pOriginalPos + childrenToScan.localPosition, childrenToScan.GetComponent<exSpriteFont>());
            }

            if(childrenToScan.childCount > 0)
                GetChildrenRecursively(childrenToScan, pOriginalPos + childrenToScan.transform.localPosition);
        }
    }

    void Start()
    {
        // Captured before the root moves, because the children are mapped from this unadjusted
        // value.
        v3OriginalPos = transform.position;

        CheckComponents(this.gameObject);

        Debug.Log(transform.name);
        if(GetComponent<exSprite>())
        {
            transform.position = AdjustElementPosition(transform.position, transform.GetComponent<exSprite>());
        }
        else if(GetComponent<exSpriteFont>())
        {
            transform.position = AdjustElementPosition(transform.position, transform.GetComponent<exSpriteFont>());
        }
        GetChildrenRecursively(transform, v3OriginalPos);
    }

    void CheckComponents(GameObject pGOToCheck)
    {
        if(bAdjustScale)
        {
            // An exSprite takes precedence when a node has both components.
            if(pGOToCheck.GetComponent<exSprite>())
            {
                exSprite tmpSprite = pGOToCheck.GetComponent<exSprite>();
                AdjustElementScale(tmpSprite);
            }
            else if(pGOToCheck.GetComponent<exSpriteFont>())
            {
                exSpriteFont tmpSpriteFont = pGOToCheck.GetComponent<exSpriteFont>();
                AdjustElementScale(tmpSpriteFont);
            }
        }

    }

    public void AdjustElementScale(exSprite pExSpriteToAdjust)
    {
        // Scales uniformly by the smaller ratio, keeping the aspect; at 1920×1080 that is
        // min(1.875, 1.40625) = 1.40625. Each call multiplies the current scale, so repeated calls
        // compound.
        if((Screen.width / fBaseWidth) <= (Screen.height / fBaseHeight))
        {
            pExSpriteToAdjust.scale = new Vector2(pExSpriteToAdjust.scale.x * (Screen.width / fBaseWidth), pExSpriteToAdjust.scale.y * (Screen.width / fBaseWidth));
        }
        else
        {
            pExSpriteToAdjust.scale = new Vector2(pExSpriteToAdjust.scale.x * (Screen.height / fBaseHeight), pExSpriteToAdjust.scale.y * (Screen.height / fBaseHeight));
        }
    }

    public void AdjustElementScale(exSpriteFont pExSpriteFontToAdjust)
    {
        // Same rule as the exSprite overload.
        if((Screen.width / fBaseWidth) <= (Screen.height / fBaseHeight))
        {
            pExSpriteFontToAdjust.scale = new Vector2(pExSpriteFontToAdjust.scale.x * (Screen.width / fBaseWidth), pExSpriteFontToAdjust.scale.y * (Screen.width / fBaseWidth));
        }
        else
        {
            pExSpriteFontToAdjust.scale = new Vector2(pExSpriteFontToAdjust.scale.x * (Screen.height / fBaseHeight), pExSpriteFontToAdjust.scale.y * (Screen.height / fBaseHeight));
        }
    }
}
