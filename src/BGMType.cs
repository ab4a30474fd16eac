/*
 * Background music tracks; AudioManager loads each member's clip from Audio/BGM/<name>.
 */
public enum BGMType
{
    main,
    LevelChoice,
    game,
}
