using UnityEngine;

public static class fcBattleUtil
{
	/// <summary>
	/// Gets the spread angle.
	/// </summary>
	/// <returns>The spread angle.</returns>
	/// <param name="total_card_count">Total card count.</param>
	/// <param name="card_index">Card index.</param>
	/// <param name="spread_card_term_angle">Spread card term angle.</param>
	/// <param name="default_angle">Default angle : default is 90f</param>
	public static float GetSpreadAngle(int total_card_count, int card_index, float spread_card_term_angle, float default_angle = 90f)
	{
		//set____1
		if (total_card_count % 2 == 0)
		{
			// An even count is shifted back by half a step so the cards sit symmetrically around
			// default_angle; e.g. 4 cards with a 10 step and a 90 default give 105, 95, 85, 75.
			return default_angle - (total_card_count / 2 * -spread_card_term_angle + card_index * spread_card_term_angle) - (spread_card_term_angle / 2f);
		}
		
		//set____2
		return default_angle - (total_card_count / 2 * -spread_card_term_angle + card_index * spread_card_term_angle);
	}
	
	public static Vector2 GetCirclePos(float radius, float angle)
	{
		angle = angle * Mathf.Deg2Rad;
		return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
	}
	
	///
	/// IN :선분 위의 좌표, 선분 양 끝 좌표 , OUT :distance
	///
	public static float DistPointToSegment(float x, float y, float x1, float y1, float x2, float y2)
	{
		//점x와 선형의 민단점의 초입 벡터
		float pdx = x - x1, pdy = y - y1;
		//선형의 초입벡터
		float ldx = x2 - x1, ldy = y2 - y1;
		//선분 양 끝 사이의 내적
		float ldot = pdx * ldx + pdy * ldy;
		//선분 양 끝 거리 제곱
		float llen2 = ldx * ldx + ldy * ldy;
		float lfrac = -1f;
		if (llen2 != 0)
		{
			// Fraction of the projection along the segment; a zero-length segment keeps -1 and
			// measures from the first endpoint.
			lfrac = ldot / llen2;
		}
		
		float px, py;
		if (lfrac < 0)
		{
			//시작점 기준으로 더 가까운 위치임으로 시작점 위치를 선분에 투영하자
			px = x1;
			py = y1;
		}
		else if (lfrac > 1)
		{
			//마지막점 기준으로 더 가까운 위치임으로 마지막점 위치를 선분에 투영하자
			px = x2;
			py = y2;
		}
		else
		{
			px = x1 + lfrac * ldx;
			py = y1 + lfrac * ldy;
		}
		
		//투영된 점과 점x의 거리 차를 distance로 계산
		float dx = x - px, dy = y - py;
		//sqrt( dx^2 + dy^2 )
		return Mathf.Sqrt(dx * dx + dy * dy);
	}
}
