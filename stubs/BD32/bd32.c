/*
 * Stand-in for the native BD32 engine and the USB device behind it: one simulated device.
 * Its identity comes from the environment, read on every call:
 *   BD32_DEVICE_TYPE   30 = Axon (default), 40 = Cortex (any other value is a Cortex)
 *   BD32_FIRMWARE      firmware version (default 2100)
 *   BD32_MIN_SOFTWARE  minimal program version the device asks for (default 100)
 *   BD32_STUCK         1 = device sits in its bootloader until it is flashed
 *   BD32_NO_DEVICE     1 = no device connected
 *   BD32_INPUT_SIGNAL  a Cortex's plugged receiver (CortexInputSignal, default 1 FUTABA S-BUS); the
 *                      device takes it as its input signal when it is plugged or changed
 *   BD32_OUTPUT_SIGNAL a Cortex's output signal (CortexOutputSignal, default: the input signal)
 *   BD32_MEMORY        a file that keeps the device's memory while no program runs (read when the
 *                      engine first starts, written when the memory changes); unset, it lasts as
 *                      long as the process
 * A change of type, firmware, minimal software or stuck state is a new device (default settings,
 * not flashed); the device's memory otherwise survives every BD32_PROCESS call, as on a device.
 * Flashing restarts the device: a running BD32_PROCESS returns, as when a device re-enumerates.
 * The structs below mirror NativeMethods.cs (src/RenveTor) field for field; change both together.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

enum { STOP, RUN };                                   /* ENGINECONTROL */
enum { CS_NOT_READY, CS_READY, CS_ERROR };            /* ENGINESTATUS */
enum { UNCONNECTED, CONNECTED, BOOTED, BOOTLOADER };  /* DEVICESTATUS */
enum { NONE, BOOT, RESET, LOCK_SERVOS, SETUP_STATE_ZERO, SETUP_STATE_NOCLIP, TEACH_IN_FAILSAFE, BIND_DSM2, BIND_DSMX }; /* COMMAND */

typedef struct {
    int device_type;
    int firmware_version;
    unsigned int device_status;
    int serial_number;
    int minimal_software_version;
    int flash_version;
    int setup_state;                 /* 0 zero, 1 no clip, 2 servos locked */
    int bind_state;                  /* 0 none, 1 DSM2, 2 DSMX */
    int failsafe_state;              /* 1 once failsafe values were taught in */
} csdata_t;

typedef struct {
    /* both devices */
    int language;
    int setup_wizard_step;
    char bluetooth_id[17];
    int mount_x, mount_y, mount_z;
    int deadband;
    int dual_rx;
    /* Axon */
    int servo_type_head, servo_type_tail, model_size, flight_style, rotation_direction;
    int channel_aileron, channel_elevator, channel_tail, channel_pitch, channel_throttle, channel_head_gyro, channel_tail_gyro, channel_horizon, channel_aux;
    int failsafe_pitch, failsafe_throttle, failsafe_horizon, failsafe_aux;
    int input_signal;
    int swash_type;
    int servo_head1_reversed, servo_head2_reversed, servo_head3_reversed, servo_head4_reversed, servo_tail_reversed, direction_aileron_reversed, direction_elevator_reversed;
    int swash_rotation, servo_travel_aileron, servo_travel_elevator, servo_travel_pitch, pitch_offset, tail_travel_neg, tail_travel_pos;
    int head_gain;                   /* bank 3 only */
    /* per bank 1..3 */
    int ratio_aileron_elevator[3], head_bypass[3], head_agility[3], head_decay[3], head_decay_clip[3], head_elevator_filter[3];
    int tail_gain[3], tail_p_gain[3], tail_d_gain[3], tail_agility[3], tail_delay[3], revo_mix[3];
    int governor_mode, governor_delay, gas_stop, gas_max, governor_rampup;
    int proportional_hardness[3];
    int horizon_options, rescue_climb_rate;
    int head_servo[4];
    int tail_servo;
    /* Cortex */
    int channel_a, channel_b, channel_c, channel_d, channel_e, channel_f, channel_a7, cortex_channel_throttle, channel_output2, channel_gyro;
    int servo_type;
    int cortex_input_signal;
    /* per bank 1..2 */
    int aileron_gyro_mode[2], aileron_gyro_gain[2], aileron_stick_priority[2], aileron_lock_in[2];
    int elevator_gyro_mode[2], elevator_gyro_gain[2], elevator_stick_priority[2], elevator_lock_in[2];
    int rudder_gyro_mode[2], rudder_gyro_gain[2], rudder_stick_priority[2], rudder_lock_in[2];
    /* per channel 0..15 */
    int bank1_channel_selection[16], bank2_channel_selection[16], bank1_channel_gain[16], bank2_channel_gain[16];
} settings_t;

typedef struct {
    /* a Cortex reports its rudder in diag_tail and its gyro in diag_head_gyro */
    int diag_aileron, diag_elevator, diag_pitch, diag_tail, diag_throttle, diag_head_gyro, diag_tail_gyro, diag_horizon;
    int vibration_head, vibration_tail, vibration_motor;
    int output_signal, output_signal_value;
    int stabilized_channels[16];
} live_t;

typedef struct {
    unsigned int engine_control;
    unsigned int engine_status;
    unsigned int command;
    csdata_t csdata;
    settings_t settings;
    live_t live;
} bd32_t;

/* what a new device holds and RESET restores */
static const settings_t DEFAULTS = {
    .language = -1, .bluetooth_id = "renveTor-BT", .deadband = 2,
    .servo_type_head = 1, .servo_type_tail = 2, .model_size = 1, .flight_style = 2,
    .channel_aileron = 1, .channel_elevator = 2, .channel_tail = 3, .channel_pitch = 5, .channel_throttle = 0,
    .channel_head_gyro = 6, .channel_tail_gyro = 4, .channel_horizon = 7, .channel_aux = 8,
    .failsafe_pitch = -128, .failsafe_throttle = 127, .failsafe_horizon = -128, .failsafe_aux = -128,
    .swash_type = 1, .servo_travel_aileron = 100, .servo_travel_elevator = 100, .servo_travel_pitch = 100,
    .tail_travel_neg = 100, .tail_travel_pos = 100, .head_gain = 60,
    .ratio_aileron_elevator = { 50, 50, 50 }, .head_bypass = { 30, 35, 40 }, .head_agility = { 40, 50, 60 },
    .head_decay = { 50, 50, 50 }, .head_decay_clip = { 50, 50, 50 }, .head_elevator_filter = { 10, 10, 10 },
    .tail_gain = { 50, 55, 60 }, .tail_p_gain = { 50, 50, 50 }, .tail_d_gain = { 20, 20, 20 },
    .tail_agility = { 40, 50, 60 }, .tail_delay = { 10, 10, 10 },
    .gas_stop = -100, .gas_max = 100, .governor_delay = 5, .governor_rampup = 10, .proportional_hardness = { 50, 50, 50 },
    .rescue_climb_rate = 50,
    .channel_a = 1, .channel_b = 2, .channel_c = 3, .channel_d = 4, .channel_e = 5, .channel_f = 6, .channel_a7 = 7,
    .cortex_channel_throttle = 8, .channel_output2 = 9, .channel_gyro = 10, .servo_type = 1, .cortex_input_signal = 1,
    .aileron_gyro_mode = { 2, 2 }, .aileron_gyro_gain = { 50, 60 }, .aileron_stick_priority = { 50, 50 }, .aileron_lock_in = { 50, 50 },
    .elevator_gyro_mode = { 2, 2 }, .elevator_gyro_gain = { 50, 60 }, .elevator_stick_priority = { 50, 50 }, .elevator_lock_in = { 50, 50 },
    .rudder_gyro_mode = { 2, 2 }, .rudder_gyro_gain = { 50, 60 }, .rudder_stick_priority = { 50, 50 }, .rudder_lock_in = { 50, 50 },
    .bank1_channel_selection = { [0 ... 6] = 1 }, .bank2_channel_selection = { [0 ... 6] = 1 },
    .bank1_channel_gain = { [0 ... 15] = 50 }, .bank2_channel_gain = { [0 ... 15] = 60 },
};

/* the device's memory */
static struct {
    char key[256];                   /* the environment it was made from */
    int present, type, firmware, min_software, stuck, receiver;
    int setup_state, bind_state, failsafe_state;
    settings_t settings;
} dev;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int running = 0;
static volatile int flashed = 0;       /* set by BD32_FLASH: the running engine returns */

static int env(const char *name, int fallback) {
    const char *value = getenv(name);
    return value && *value ? atoi(value) : fallback;
}

/* BD32_MEMORY: the memory is read once, on the first call, and written whenever it differs from the file */
static void remember(void) {
    static int read;
    static char saved[sizeof dev];
    const char *path = getenv("BD32_MEMORY");
    if (!path || !*path) {
        return;
    }
    FILE *file;
    if (!read) {
        read = 1;
        if ((file = fopen(path, "rb"))) {
            if (fread(saved, sizeof dev, 1, file) == 1) {
                memcpy(&dev, saved, sizeof dev);
            }
            fclose(file);
        }
    }
    if (memcmp(saved, &dev, sizeof dev) != 0 && (file = fopen(path, "wb"))) {
        fwrite(&dev, sizeof dev, 1, file);
        fclose(file);
        memcpy(saved, &dev, sizeof dev);
    }
}

/* reads the environment; returns 1 when the device was plugged, unplugged or replaced, or got another receiver */
static int check_env(void) {
    remember();
    char key[256];
    snprintf(key, sizeof key, "%d|%d|%d|%d", env("BD32_DEVICE_TYPE", 30), env("BD32_FIRMWARE", 2100), env("BD32_MIN_SOFTWARE", 100), env("BD32_STUCK", 0));
    int present = !env("BD32_NO_DEVICE", 0), changed = present != dev.present;
    dev.present = present;
    if (strcmp(key, dev.key) != 0) {
        strcpy(dev.key, key);
        sscanf(key, "%d|%d|%d|%d", &dev.type, &dev.firmware, &dev.min_software, &dev.stuck);
        dev.setup_state = dev.bind_state = dev.failsafe_state = 0;
        dev.settings = DEFAULTS;
        dev.receiver = -1;
        changed = 1;
    }
    int receiver = env("BD32_INPUT_SIGNAL", DEFAULTS.cortex_input_signal);
    if (receiver != dev.receiver) {
        dev.receiver = dev.settings.cortex_input_signal = receiver;
        changed = 1;
    }
    return changed;
}

/* whole fields only, so the program never reads a half-cleared device */
static void present_device(bd32_t *d) {
    csdata_t c = { 0 };
    if (dev.present) {
        c.device_type = dev.type;
        c.firmware_version = dev.firmware;
        c.device_status = dev.stuck ? BOOTLOADER : BOOTED;
        c.serial_number = 12345;
        c.minimal_software_version = dev.min_software;
        c.flash_version = 5;
        c.setup_state = dev.setup_state;
        c.bind_state = dev.bind_state;
        c.failsafe_state = dev.failsafe_state;
    }
    d->csdata = c;
}

/* a sine-like wave without libm: one period of a parabola pair, -amplitude..amplitude */
static int wave(long long ms, int period, int amplitude) {
    double x = 2.0 * (ms % period) / period - 1;
    return (int)(amplitude * 4 * x * (1 - (x < 0 ? -x : x)));
}

static void move_live_values(bd32_t *d) {
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    long long ms = now.tv_sec * 1000LL + now.tv_nsec / 1000000;
    live_t *l = &d->live;
    settings_t *s = &d->settings;
    l->diag_aileron = wave(ms, 4000, 80);
    l->diag_elevator = wave(ms + 1000, 5000, 80);
    l->diag_pitch = wave(ms, 7000, 90);
    l->diag_tail = wave(ms + 500, 3000, 60);
    l->diag_throttle = 50 + wave(ms, 11000, 50);
    l->diag_head_gyro = wave(ms, 13000, 70);
    l->diag_tail_gyro = wave(ms + 3000, 17000, 70);
    l->diag_horizon = wave(ms, 19000, 100);
    /* one part at a time goes none, yellow, red */
    int level = (int)(ms / 2000 % 3), part = (int)(ms / 6000 % 3);
    l->vibration_head = part == 0 ? level : 0;
    l->vibration_tail = part == 1 ? level : 0;
    l->vibration_motor = part == 2 ? level : 0;
    /* the Cortex passes its input signal through unless told otherwise; dual RX doubles it */
    l->output_signal = env("BD32_OUTPUT_SIGNAL", s->cortex_input_signal);
    l->output_signal_value = s->dual_rx ? 2 : 1;
    /* the channels assigned to A..F and A7 are stabilized */
    int assigned[] = { s->channel_a, s->channel_b, s->channel_c, s->channel_d, s->channel_e, s->channel_f, s->channel_a7 }, stabilized[16] = { 0 };
    for (int i = 0; i < 7; i++) {
        if (assigned[i] >= 1 && assigned[i] <= 16) {
            stabilized[assigned[i] - 1] = 1;
        }
    }
    memcpy(l->stabilized_channels, stabilized, sizeof stabilized);
}

static void carry_out(bd32_t *d, unsigned int command) {
    settings_t *s = &d->settings;
    switch (command) {
    case RESET:
        dev.settings = *s = DEFAULTS;
        dev.setup_state = dev.bind_state = dev.failsafe_state = 0;
        break;
    case LOCK_SERVOS: dev.setup_state = 2; break;
    case SETUP_STATE_ZERO: dev.setup_state = 0; break;
    case SETUP_STATE_NOCLIP: dev.setup_state = 1; break;
    case TEACH_IN_FAILSAFE:
        s->failsafe_pitch = d->live.diag_pitch;
        s->failsafe_throttle = d->live.diag_throttle;
        s->failsafe_horizon = d->live.diag_horizon;
        dev.settings = *s;
        dev.failsafe_state = 1;
        break;
    case BIND_DSM2: dev.bind_state = 1; break;
    case BIND_DSMX: dev.bind_state = 2; break;
    }
    /* BOOT needs nothing: the device is booted already */
}

/* one turn of the engine; handed tells whether the struct already holds the device's settings */
static int step(bd32_t *d, int handed) {
    if (check_env()) {
        handed = 0;
    }
    if (dev.present && !dev.stuck) {
        if (handed) {
            /* keeps what the program wrote, then carries out its command once */
            dev.settings = d->settings;
            unsigned int command = d->command;
            if (command != NONE) {
                carry_out(d, command);
                __sync_bool_compare_and_swap(&d->command, command, NONE);
            }
        } else {
            /* on connecting, the device hands over its settings */
            d->settings = dev.settings;
        }
        handed = 1;
        move_live_values(d);
    }
    present_device(d);
    remember();
    return handed;
}

int BD32_PROCESS(int port, bd32_t *d) {
    pthread_mutex_lock(&lock);
    if (running) {
        pthread_mutex_unlock(&lock);
        return -5;
    }
    running = 1;
    flashed = 0;
    int handed = step(d, 0);
    d->engine_control = RUN;
    __sync_synchronize();
    d->engine_status = CS_READY;
    pthread_mutex_unlock(&lock);

    while (d->engine_control == RUN && !flashed) {
        usleep(10000);
        pthread_mutex_lock(&lock);
        if (d->engine_control == RUN) {
            handed = step(d, handed);
        }
        pthread_mutex_unlock(&lock);
    }

    pthread_mutex_lock(&lock);
    /* the turn that STOP ends still takes what the program gave just before it (as on quitting),
       unless the program has cleared the struct */
    if (d->engine_status == CS_READY) {
        step(d, handed);
    }
    running = 0;
    pthread_mutex_unlock(&lock);
    return 0;
}

int BD32_FLASH(int port, const char *path) {
    FILE *file = fopen(path, "rb");
    if (!file) {
        return -1;
    }
    int version = -1, c;
    while ((c = fgetc(file)) != EOF && c != '@') {
    }
    if (c == '@' && fscanf(file, "%d", &version) != 1) {
        version = -1;
    }
    fclose(file);
    if (version < 0) {
        return -2;
    }
    pthread_mutex_lock(&lock);
    check_env();
    dev.firmware = version;
    dev.stuck = 0;
    flashed = running;
    remember();
    pthread_mutex_unlock(&lock);
    return 0;
}
