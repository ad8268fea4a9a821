/*
 * The game's balance formulas: what skipping a mission costs at each difficulty level, the
 * experience each level asks for, believable scores for placeholder rows, and filler players that
 * keep a short friends leaderboard from looking empty.
 */
using UnityEngine;
using Extensions.System.Numeric;

public static class GameMath {
    private const int SkipCostStep = 25;
    private const int ExperienceStep = 1000;
    private const float ScoreBase = 1000f;
    private const int MinimumLeaderboardsCount = 5;
    private const string FakePlayerIdPrefix = "GameMath.Fake.";
    private static readonly string[] fakePlayerNames = {
        "Lucia Romero", "Mateo Navarro", "Sofia Ortega", "Hugo Castillo", "Valeria Molina"
    };

    /// <summary>
    /// Dinero que cuesta saltarse una mision: 25 en el nivel 0 y 25 mas por nivel, hasta 200 en
    /// el nivel 7 (el maximo que usa MissionGenerator).
    /// </summary>
    public static int SkipCostForLevel(int level) {
        return SkipCostStep * (level.ClampTo(0, 7) + 1);
    }

    /// <summary>
    /// Experiencia necesaria para llegar a un nivel: 0 para la Calle y 1000 mas por cada nivel
    /// siguiente.
    /// </summary>
    public static int ExperienceRequiredForLevel(GameStages level) {
        return ExperienceStep * (int)level;
    }

    /// <summary>
    /// Una puntuacion creible, multiplo de 10 como los puntos de los goles: factor * 1000 con un
    /// 5% de variacion al azar (1.5 da entre 1430 y 1580). Un factor no positivo da 0. La
    /// variacion es pequena para que factores que bajan de 0.166 en 0.166 den puntuaciones que
    /// tambien bajan.
    /// </summary>
    public static int PlausibleScore(float factor) {
        if (factor <= 0f) {
            return 0;
        }
        float score = factor * ScoreBase * Random.Range(0.95f, 1.05f);
        return Mathf.RoundToInt(score).FitToMultiple(10);
    }

    /// <summary>
    /// Completa la tabla con jugadores de relleno hasta tener 5 entradas, con puntuaciones de
    /// PlausibleScore que bajan de uno a otro. Cada relleno tiene un Id fijo, asi que volver a
    /// llamarlo sobre la misma tabla no los repite.
    /// </summary>
    public static void FakeLeaderboards(FacebookLeaderboards leaderboards) {
        if (leaderboards == null) {
            return;
        }

        float factor = 1.5f;
        for (int i = 0; i < fakePlayerNames.Length && leaderboards.Count < MinimumLeaderboardsCount; i++) {
            string id = FakePlayerIdPrefix + i;
            if (leaderboards.UserFromId(id) == null) {
                FacebookUser user = new FacebookUser();
                user.Id = id;
                user.Name = fakePlayerNames[i];
                leaderboards.Add(user, new FacebookScore((uint)PlausibleScore(factor)));
            }
            factor -= 0.166f;
        }
    }
}
