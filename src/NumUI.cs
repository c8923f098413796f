/*
 * Draws an integer as a row of digit sprites. SetValue stores the number, and LateUpdate redraws
 * it every frame with positive delta time. It can hide leading zeros, centre the digits, or show
 * thousands separators.
 */
using UnityEngine;

public class NumUI : MonoBehaviour
{
    /// <summary>
    /// Indexed by digit, so entry 0 must be the zero sprite and entry 9 the nine sprite.
    /// </summary>
    public string[] m_spriteName;
    /// <summary>
    /// Ones digit first: m_sprite[0] holds the ones, m_sprite[1] the tens, and so on.
    /// </summary>
    public tk2dSprite[] m_sprite;
    public GameObject[] m_dot;    //-1,000,000자리만 가능
    public bool m_bShopDot;    //-1,000,000자리만 가능
    int m_num;

    readonly float updateTime = 0f;
    float currentUpdateTime;

    public bool m_bSort;

    public bool m_bShopZero = true;
    public void LateUpdate()
    {
        currentUpdateTime += GameTimer.smoothDeltaTime;
        if (updateTime < currentUpdateTime)
        {
            currentUpdateTime -= updateTime;
            UpdateNum();
        }
    }
    /// <summary>
    /// Writes digits from the ones place upward while summing sprite widths for centring. Example:
    /// 1234 with five sprites sets sprites 0 to 3 to 4, 3, 2, 1. Sprite 4 then shows 0 or is
    /// hidden, depending on m_bShopZero.
    /// </summary>
    void UpdateNum()
    {
        int neuron = 0;
        int count = 0;
        int num = m_num;
        float totSize = 0f;
        while (true)
        {
            if (m_sprite.Length > count)
            {
                if (num == 0)
                {
                    // For a value of 0, sprite 0 always shows a zero, and the others show zeros
                    // only when m_bShopZero is set.
                    if (count == 0)
                    {
                        for (int i = 0; i < m_sprite.Length; i++)
                        {
                            if (m_bShopZero)
                            {
                                m_sprite[i].SetSprite(m_spriteName[0]);
                                totSize += m_sprite[i].GetBounds().size.x;
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    m_sprite[i].SetSprite(m_spriteName[0]);
                                    totSize += m_sprite[i].GetBounds().size.x;
                                }
                                else
                                {
                                    m_sprite[i].gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = count; i < m_sprite.Length; i++)
                        {
                            if (m_bShopZero)
                            {
                                m_sprite[i].SetSprite(m_spriteName[0]);
                                totSize += m_sprite[i].GetBounds().size.x;
                            }
                            else
                            {
                                m_sprite[i].gameObject.SetActive(false);
                            }
                        }
                    }

                    break;
                }
                neuron = num % 10;
                num /= 10;

                m_sprite[count].gameObject.SetActive(true);
                m_sprite[count].SetSprite(m_spriteName[neuron]);

                totSize += m_sprite[count].GetBounds().size.x;
                count++;
            }
            else
            {
                if (num == 0)
                {
                    break;
                }
                
                // When there are more digits than sprites, every sprite shows nine.
                for (int i = 0; i < m_sprite.Length; i++)
                {
                    m_sprite[i].SetSprite(m_spriteName[9]);
                    totSize += m_sprite[i].GetBounds().size.x;
                }
                break;
            }
        }
        // Lays digits out leftward from half the total width, so sprite 0 (ones) ends up
        // rightmost. It stops at the first hidden sprite.
        if (m_bSort)
        {
            float forR = totSize * 0.5f;
            for (int i = 0; i < m_sprite.Length; i++)
            {
                if (!m_sprite[i].gameObject.activeInHierarchy)
                {
                    break;
                }

                Vector3 vec = m_sprite[i].transform.localPosition;
                vec.x = forR - (m_sprite[i].GetBounds().size.x * 0.5f);
                forR -= m_sprite[i].GetBounds().size.x;

                m_sprite[i].transform.localPosition = vec;
            }
        }

        if (m_bShopDot && !m_bSort)
        {
            // One separator per full group of three digits past the first: 7 digits gives (7 - 1)
            // / 3 = 2 separators. With m_bShopZero set, all separators show.
            int dotCount = (count - 1) / 3;

            for (int i = 0; i < m_dot.Length; i++)
            {
                if (dotCount > i || m_bShopZero)
                {
                    m_dot[i].SetActive(true);
                }
                else
                {
                    m_dot[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Only stores the number; the sprites change on the next LateUpdate.
    /// </summary>
    public void SetValue(int n)
    {
        if (m_num == n)
        {
            return;
        }
        m_num = n;
    }
}
