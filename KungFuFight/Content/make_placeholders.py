# Writes the blank placeholder content (.xnb files) that KungFuGame loads: flat-colour textures,
# block fonts that PixFont can parse, silent sounds and a stand-in video. Sizes follow
# ../../shared/assets.md. Run with Python 3 from anywhere; standard library only.
import os
import struct
import zlib

CONTENT = os.path.dirname(os.path.abspath(__file__))

# Texture sizes (path WIDTHxHEIGHT), as listed in assets.md.
TEXTURES = """
PixelEn 32x12  BrarafenSoftware 64x16  Kung 48x20  Fu 32x20  Fight 56x20
Backdrop 480x490  BackdropPink 480x490  BackdropBlue 480x490  BackdropKitchen 480x490
BackdropLatticed 480x490  BackdropRafter 480x490  BackdropCourtyard 480x490
BackdropOutside 480x490  BackdropDungeon 480x490  BackdropGardenMid 480x490
BackdropGardenStart 480x490  BackdropGardenEnd 480x490  BackdropVillage 480x490
BackdropInteriorStart 480x490  BackdropInteriorStartBlue 480x490  BackdropInteriorEnd 480x490
BackdropFortressEntryBack 480x490  BackdropFortressEntryFront 480x60
BackdropFortressMid 480x490  BackdropFortressExit 480x490  BackdropFromGreen 480x490
BackdropToGreen 480x490  BackdropBit 480x150
GardenGateFG 150x40  GardenGateBG 150x250  GardenTree 120x160  GardenShrub 60x40
CatTails 30x50  GardenPagoda 150x200
SpikesFloor 110x100  SpikesFloorMid 110x100  SpikesFloorBG 110x100  SpikesFloorMask 110x100
SpikesWall 110x95  SpikesWallBG 110x95  SpikesWallMask 110x95
Torch 135x50  Barrels 110x75  BarrelsTwo 110x75  BarrelFlying 220x50
OakTreeBG 350x130  OakTreeFG 350x130  HealthBar 110x40  HealthSegment 15x20  Portcullis 60x125
Sky 1280x480  SkyDusk 1280x480  Raindrop 40x12  Fire 1440x290
HeroRun 1440x60  HeroRunMask 1440x60  HeroAttackMask 1440x60  OldMan 240x60
PeasantYoke 180x90  PeasantYokeFG 180x90  PeasantYokeFGSM 180x90
TableFG 120x40  TableBG 120x40  TableDarkFG 120x40  TableDarkBG 120x40  TableMask 120x40
Flowers 30x25  FishPlate 30x25  Oranges 30x25  RiceBowl 30x25  TeaPot2 30x25  CutTuna 30x25
Sake 30x25  Wok 30x25  KitchenShelf1 120x40  KitchenShelf2 120x40
Chandalier 240x85  ChandalierBG 80x85  OxCart 120x60  OxCartMask 120x60
BreakableCrate 45x45  UnbreakableCrate 45x45  UnbreakableCrates2 45x90
UnbreakableCrates2Alt 45x90  UnbreakableCrates3 45x135  UnbreakableCrates3Alt 45x135
LargeJarCracked 40x55  HangingTuna 40x170  HangingTunaBG 40x170  CherryBlossom 100x150
Cloud1 120x40  Cloud2 120x40  Flag 180x150  StoneLantern 40x70  LanternRed 30x45
WallHanging 60x100  WallHanging2 60x100  FountainStatue 60x100
VillainFG 1040x130  VillainBG 1040x130  VillainMask 1040x130
EnemyGray 660x60  EnemyRed 660x60  EnemyBlack 480x60  EnemyPolearm 400x80  PolearmMask 160x80
EnemyChef 180x70  Sumo 450x90  Shuriken 60x30  Firebomb 15x15  Cleaver 140x35
SakeThrown 160x40  DustParticle 80x20  SpeechLineLeft 25x25  SpeechLineRight 25x25  Coin 25x25
OutlineBox 800x400  PopupOutline 640x200  GamerOutline 400x110  GamerOutlineBG 400x110
MiniMap 300x10  HeroMapMarker 10x25  CheckPointMapMarker 10x20
TrophyBackground 100x100  TrophyBackgroundAwarded 100x100  TrophyForeground 100x100
TrophyForegroundSelected 100x100  TrophyLocked 80x80
MenuFight 200x200  MenuHowTo 200x200  MenuSettings 200x200  MenuTrophy 200x200
MenuGames 200x200  MenuBuy 200x200  MenuCredits 200x200  MenuStats 200x200  MenuExit 200x200
AvatarPinball 320x240
TrophyBigSpender 80x80  TrophyBadHouseguest 80x80  TrophyAngel 80x80  TrophyApeMan 80x80
TrophyOnFire 80x80  TrophyDeathAbove 80x80  TrophyLowBlow 80x80  TrophyPoleVault 80x80
TrophyCreditWatcher 80x80  TrophyHighJump 80x80  TrophySurvivor 80x80
TrophySurvivorer 80x80  TrophyNoCigar 80x80  TrophyNormalComplete 80x80
TrophyHardComplete 80x80  TrophyBrutalComplete 80x80
"""

# Font glyph cell sizes (width, height).
FONTS = {"Score": (15, 25), "Speech": (20, 20), "Credits": (15, 25)}

SOUNDS = """Drums AsianSomething Jump Punch Die EnemyDie Smash RecordScratch Kung Fu Fight
Checkpoint MenuMove MenuSelect Trophy Gong Explode Rain Thwack Fire Flop ShurikenLow
ShurikenHigh Sparkler Thunder Land Clank Thump Chandalier RadioStatic PixelEn"""
LOOPED_SOUNDS = {"Drums", "AsianSomething", "Rain", "Fire", "Sparkler"}

WHITE = bytes((255, 255, 255, 255))


def string_7bit(text):
    """A string prefixed with its UTF-8 length as a 7-bit encoded integer (all < 128 here)."""
    data = text.encode("utf-8")
    assert len(data) < 128
    return bytes([len(data)]) + data


def write_xnb(path, reader_name, payload):
    """Writes one uncompressed XNB with a single type reader (version 0) and no shared resources."""
    body = b"\x01" + string_7bit(reader_name) + struct.pack("<i", 0) + b"\x00" + b"\x01" + payload
    header = b"XNBd" + bytes([5, 0]) + struct.pack("<I", 10 + len(body))
    full_path = os.path.join(CONTENT, path + ".xnb")
    os.makedirs(os.path.dirname(full_path), exist_ok=True)
    with open(full_path, "wb") as f:
        f.write(header + body)


def write_texture(path, width, height, pixels):
    """pixels: width*height*4 RGBA bytes, one mip level, SurfaceFormat.Color (0)."""
    assert len(pixels) == width * height * 4
    payload = struct.pack("<iIIII", 0, width, height, 1, len(pixels)) + pixels
    write_xnb(path, "Microsoft.Xna.Framework.Content.Texture2DReader", payload)


def muted_colour(name):
    """A per-asset opaque colour with every channel in 64..191 (never white or magenta)."""
    h = zlib.crc32(name.encode("utf-8"))
    return bytes((64 + (h & 127), 64 + ((h >> 8) & 127), 64 + ((h >> 16) & 127), 255))


def font_pixels(cell_w, cell_h):
    """White border rows and separator columns around 95 grey glyph cells; last column grey."""
    width, height = 95 * (cell_w + 1) + 2, cell_h + 2
    grey = bytes((160, 160, 160, 255))
    white_row = WHITE * width
    glyph_row = b"".join(WHITE if x % (cell_w + 1) == 0 and x < width - 1 else grey
                         for x in range(width))
    return width, height, white_row + glyph_row * cell_h + white_row


def write_sound(path, seconds):
    """Silent 16-bit mono PCM at 22050 Hz, looping over all its samples."""
    samples = int(22050 * seconds)
    wave_format = struct.pack("<HHIIHHH", 1, 1, 22050, 44100, 2, 16, 0)
    payload = (struct.pack("<I", len(wave_format)) + wave_format + struct.pack("<I", samples * 2)
               + bytes(samples * 2) + struct.pack("<iii", 0, samples, int(seconds * 1000)))
    write_xnb(path, "Microsoft.Xna.Framework.Content.SoundEffectReader", payload)


if __name__ == "__main__":
    for name, size in zip(TEXTURES.split()[0::2], TEXTURES.split()[1::2]):
        width, height = (int(n) for n in size.split("x"))
        write_texture("Textures/" + name, width, height, muted_colour(name) * (width * height))
    for name, (cell_w, cell_h) in FONTS.items():
        write_texture("Fonts/" + name, *font_pixels(cell_w, cell_h))
    for name in SOUNDS.split():
        write_sound("Audio/" + name, 1.0 if name in LOOPED_SOUNDS else 0.1)
    write_xnb("Video/TunescapePromo", "Microsoft.Xna.Framework.Media.VideoReader, Stubs",
              struct.pack("<iii", 512, 288, 1000))
    print("wrote", len(TEXTURES.split()) // 2, "textures,", len(FONTS), "fonts,",
          len(SOUNDS.split()), "sounds, 1 video")
